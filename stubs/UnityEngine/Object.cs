// Stand-in for the Unity engine (a host, not rebuilt): objects, components, the hierarchy and their lifetime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName = "";

		public virtual string name {
			get { return objName; }
			set { objName = value; }
		}

		// A destroyed or missing object tests false and equals null, as in the engine.
		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}
		public static bool operator ==(Object a, Object b) {
			bool aNot = !a, bNot = !b;
			if(aNot || bNot) return aNot && bNot;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
		public override bool Equals(object o) {
			return o is Object other && this == other;
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public override string ToString() {
			return name;
		}

		public static void Destroy(Object obj) {
			Engine.Destroy(obj);
		}
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// This marks the root of the target's hierarchy even when the target is a child; Unity
			// applies DontDestroyOnLoad only to root objects and warns otherwise.
			if(go) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object Instantiate(Object original) {
			return Engine.Instantiate(original);
		}
		public static T Instantiate<T>(T original) where T : Object {
			return (T)Engine.Instantiate(original);
		}
		public static Object FindObjectOfType(Type type) {
			foreach(Component c in Engine.LiveComponents(type)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectOfType(typeof(T)) as T;
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> list = new List<T>();
			foreach(Component c in Engine.LiveComponents(typeof(T))) list.Add(c as T);
			return list.ToArray();
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool awoken;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}
		public T GetComponent<T>() where T : class {
			return owner.GetComponent<T>();
		}
		public Component GetComponent(Type type) {
			return owner.GetComponent(type);
		}

		// The engine's own hooks for its built-in components.
		internal virtual void EngineAwake() {}
		internal virtual void EngineUpdate() {}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine() { routine = routine, owner = this, frame = Time.frameCount };
			if(routine.MoveNext()) Engine.coroutines.Add(c);
			return c;
		}

		internal void Call(string method, params object[] args) {
			Engine.Call(this, method, args);
		}
		internal override void EngineAwake() {
			Call("Awake");
		}
	}

	public class PropertyAttribute : Attribute {}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute {
		public float height;
		public SpaceAttribute(float height) {
			this.height = height;
		}
	}

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool keepOnLoad;
		// A prefab is an asset: it and its children get no Awake, Start or Update.
		[NonSerialized] internal bool isAsset;

		public GameObject() : this("GameObject") {}
		public GameObject(string name, params Type[] components) {
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Attach(rect ? new RectTransform() : new Transform());
			Engine.objects.Add(this);
			foreach(Type t in components) {
				if(t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				Transform p = transform.parent;
				return active && !isAsset && (!p || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value) {
			if(active == value) return;
			active = value;
			if(value) Engine.AwakeTree(this);
		}

		internal void Attach(Component c) {
			c.owner = this;
			components.Add(c);
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if(activeInHierarchy && !Engine.building) Engine.AwakeTree(this);
			return c;
		}
		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}
		public Component GetComponent(Type type) {
			foreach(Component c in components) {
				if(type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}
		public T GetComponent<T>() where T : class {
			return GetComponent(typeof(T)) as T;
		}
		public T[] GetComponentsInChildren<T>() where T : class {
			List<T> list = new List<T>();
			foreach(GameObject go in Engine.Tree(this)) {
				foreach(Component c in go.components) {
					if(c is T t) list.Add(t);
				}
			}
			return list.ToArray();
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return parentT; } }
		public Transform root { get { return parentT ? parentT.root : this; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) {
			return children[i];
		}

		public Vector3 position {
			// This adds the parents' local positions only, ignoring their rotation and scale,
			// while Unity transforms through the parent's full matrix.
			get { return parentT ? parentT.position + localPosition : localPosition; }
			set { localPosition = parentT ? value - parentT.position : value; }
		}

		public void SetParent(Transform p) {
			SetParent(p, true);
		}
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 world = position;
			if(parentT) parentT.children.Remove(this);
			parentT = p;
			if(p) p.children.Add(this);
			if(worldPositionStays) position = world;
			if(gameObject.activeInHierarchy && !Engine.building) Engine.AwakeTree(gameObject);
		}

		public void Rotate(Vector3 axis, float angle) {
			// This adds axis times angle to the stored Euler angles with no wrap into 0 to 360,
			// while Unity composes a quaternion rotation about the axis in local space.
			eulerAngles += axis * angle;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}
}
