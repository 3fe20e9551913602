// Stand-in for the Unity engine (a host, not rebuilt): camera, renderers, assets, animators and audio, keeping only the state the scripts and the host read.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Sprite : Object {}
	public class Material : Object {}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		float Scale { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Scale, c.y + (p.y - Screen.height / 2f) * Scale, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / Scale + Screen.width / 2f, (w.y - c.y) / Scale + Screen.height / 2f, 0);
		}
	}

	public class Renderer : Component {
		public Material material;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {}

	public class LineRenderer : Renderer {
		public List<Vector3> positions = new List<Vector3>();
		public Color startColor, endColor;

		public void SetVertexCount(int count) {
			while(positions.Count < count) positions.Add(Vector3.zero);
			if(positions.Count > count) positions.RemoveRange(count, positions.Count - count);
		}
		public void SetPosition(int index, Vector3 position) {
			positions[index] = position;
		}
		public void SetColors(Color start, Color end) {
			startColor = start;
			endColor = end;
		}
	}

	// A clip of the host's prefabs: it plays while its parameter holds its value (always, when it names none),
	// and when it ends, at speed 1 after length seconds, it sets a field of a script on its object or above.
	public class AnimationClip : Object {
		public float length;
		public string whenParameter;
		public object whenValue;
		public string setsField;
		public object setsValue;
	}

	public class Animator : Behaviour {
		public float speed = 1;
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] Dictionary<AnimationClip, float> played = new Dictionary<AnimationClip, float>();

		public void SetInteger(string name, int value) {
			parameters[name] = value;
		}
		public void SetBool(string name, bool value) {
			parameters[name] = value;
		}

		internal override void EngineUpdate() {
			foreach(AnimationClip clip in clips) {
				if(clip.whenParameter != null && !(parameters.TryGetValue(clip.whenParameter, out object v) && v.Equals(clip.whenValue))) continue;
				played.TryGetValue(clip, out float t);
				if(t >= clip.length) continue;
				t += Time.deltaTime * speed;
				played[clip] = t;
				if(t >= clip.length) SetField(clip.setsField, clip.setsValue);
			}
		}

		void SetField(string field, object value) {
			if(field == null) return;
			for(Transform t = transform; t; t = t.parent) {
				foreach(Component c in t.gameObject.components) {
					FieldInfo f = c.GetType().GetField(field);
					if(f != null) {
						f.SetValue(c, value);
						return;
					}
				}
			}
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool loop;
		public bool mute;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;

		// A clip plays for its length, unless it loops.
		public bool isPlaying {
			get { return playing && clip && (loop || Time.time - startedAt < clip.length); }
		}

		public void Play() {
			playing = true;
			startedAt = Time.time;
		}
		public void Stop() {
			playing = false;
		}

		internal override void EngineAwake() {
			if(playOnAwake) Play();
		}
	}
}
