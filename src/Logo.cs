/*
 * Splash screen that loads the Menu scene once one second has built up.
 */
using UnityEngine;

public class Logo : MonoBehaviour {
	private float dt;
	private float maxTime = 1f;

	private string nameLevelLoad = "Menu";
	
	void Start () {}

   	void FixedUpdate () {
   		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so dt counts physics
   		// steps.
   		dt += Time.deltaTime;

   		if(dt >= maxTime) {
   			Application.LoadLevel(nameLevelLoad);
   		}
   	}
}
