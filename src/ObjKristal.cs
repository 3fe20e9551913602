/*
 * Drives a crystal's Animators from its type, charge and property enums. Star crystals are drawn 4
 * sorting steps higher until SetIsZvezda lowers them. While IsDead is false, Update mirrors each
 * enum into its animator. Once IsDead is set, it picks an explosion type and clears the overlay
 * animations. hasDead is a separate flag that HasDead only reads back.
 */
using UnityEngine;

public class ObjKristal : MonoBehaviour {
	//Класс кристала

	public Transform PosKristal;

	[Space(20)]
	public Animator animObjKristal;
	public Animator animKristal;
	public Animator animZaryajeniiKristal;
	public Animator animSvoistvo;

	[Space(20)]
	public TypeKristal typeKristal;
	public TypeZaryajeniiKristal typeZaryajeniiKristal;
	public TypeSvoistva typeSvoistva;

	public bool IsDead;

	public bool hasDead;

	private bool IsZvezda;

	private SpriteRenderer sr;
	private int order_zvezda;

	void Start () {
		// sr and order_zvezda are set only here, for star crystals, so later uses of sr check the
		// type first.
		if(typeKristal == TypeKristal.Zvezda) {
			IsZvezda = true;
			animObjKristal.SetBool("IsZvezda", IsZvezda);
			sr = animKristal.gameObject.GetComponent<SpriteRenderer>();
			order_zvezda = sr.sortingOrder;
			sr.sortingOrder = order_zvezda + 4;
		}
	}

	void Update () {
		if(IsDead) {
			IsZvezda = false;
			animObjKristal.SetBool("IsZvezda", IsZvezda);
			animObjKristal.SetBool("IsDead", IsDead);
			// Checks run in order of priority: bomb gives 1, else a time property gives 2, else a
			// star gives 3, else 0.
			animObjKristal.SetInteger("TypeVzriv", typeZaryajeniiKristal == TypeZaryajeniiKristal.Bomba ? 1 : typeSvoistva == TypeSvoistva.Vremya ? 2 : typeKristal == TypeKristal.Zvezda ? 3 : 0);

			// A dead bomb shows no crystal (Not) instead of its own type.
			animKristal.SetInteger("IdKristal", typeZaryajeniiKristal == TypeZaryajeniiKristal.Bomba ? (int)TypeKristal.Not : (int)typeKristal);
			animZaryajeniiKristal.SetInteger("IdZaryajeniiKristal", (int)TypeZaryajeniiKristal.Not);
			animZaryajeniiKristal.SetInteger("IdKristal", (int)TypeKristal.Not);

			// A dead crystal keeps only the time property animation and clears every other
			// property.
			animSvoistvo.SetInteger("IdSvoidtvo", typeSvoistva != TypeSvoistva.Vremya ? (int)TypeSvoistva.Not : (int)typeSvoistva);

			if(typeKristal == TypeKristal.Zvezda) { 
				sr.sortingOrder = order_zvezda + 4;
			}
		}
		else {
			animKristal.SetInteger("IdKristal", (int)typeKristal);
			animZaryajeniiKristal.SetInteger("IdZaryajeniiKristal", (int)typeZaryajeniiKristal);
			animZaryajeniiKristal.SetInteger("IdKristal", (int)typeKristal);

			animSvoistvo.SetInteger("IdSvoidtvo", (int)typeSvoistva);
		}
	}

	public bool HasDead() {
		return hasDead;
	}

	/// <summary>
	/// Drops the star state and returns a star crystal's sprite to the sorting order it had at
	/// Start.
	/// </summary>
	public void SetIsZvezda() {
		IsZvezda = false;
		animObjKristal.SetBool("IsZvezda", IsZvezda);
		if(typeKristal == TypeKristal.Zvezda) {
			sr.sortingOrder = order_zvezda;
		}
	}
}
