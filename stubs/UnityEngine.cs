// Stand-in for the Unity 4 engine, which can't be had here: the members that src/ calls, plus the
// frame loop and the scene list that the engine runs. Beyond Unity's members it adds only
// Application.levels, Application.RunFrame, Application.hasQuit and Input.Press, for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { None, Escape }

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header){ }
	}

	public class GameObject {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		bool active = true;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value){ active = value; }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// Calls the method on each behaviour of an active object, with the value where the method
		/// takes one parameter and without it where it takes none.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver){
			if(!activeInHierarchy){
				return;
			}
			bool received = false;
			foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()){
				received |= behaviour.Call(methodName, value);
			}
			if(!received && options == SendMessageOptions.RequireReceiver){
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		/// <summary>
		/// Active objects only: "A/B/C" walks down from a root object A, a plain name searches the whole scene.
		/// </summary>
		public static GameObject Find(string name){
			string[] parts = name.Split('/');
			IEnumerable<Transform> found = scene.Select(go => go.transform).Where(t => parts.Length == 1 || t.parent == null);
			for(int i = 0 ; i < parts.Length ; i++){
				if(i > 0){
					found = found.SelectMany(t => t.children);
				}
				string part = parts[i];
				found = found.Where(t => t.gameObject.name == part).ToArray();
			}
			return found.Select(t => t.gameObject).FirstOrDefault(go => go.activeInHierarchy);
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		class Routine {
			public IEnumerator body;
			public float wait;
		}
		List<Routine> routines = new List<Routine>();
		internal bool started;

		public void StartCoroutine(IEnumerator routine){
			Resume(new Routine { body = routine });
		}

		void Resume(Routine routine){
			routines.Remove(routine);
			if(routine.body.MoveNext()){
				WaitForSeconds wait = routine.body.Current as WaitForSeconds;
				routine.wait = wait == null ? 0 : wait.seconds;
				routines.Add(routine);
			}
		}

		internal void StepRoutines(){
			if(!gameObject.activeInHierarchy){
				routines.Clear();
			}
			foreach(Routine routine in routines.ToArray()){
				routine.wait -= Time.deltaTime;
				if(routine.wait <= 0){
					Resume(routine);
				}
			}
		}

		internal bool Call(string methodName, object value = null){
			MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
			if(method == null){
				return false;
			}
			try {
				method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
			}catch(Exception e){
				Debug.LogError(e.InnerException ?? e);
			}
			return true;
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform != null){
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null){
					value.children.Add(this);
				}
			}
		}
		public IEnumerator GetEnumerator(){ return children.ToList().GetEnumerator(); }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt(Transform target){ rotation = Quaternion.LookRotation(target.position - position); }
		public void Translate(Vector3 translation){ position = position + rotation * translation; }
	}

	public class Collider : Component { }
	public class Collision {
		public Collider collider;
	}
	public class Rigidbody : Component {
		/// <summary>
		/// Nothing here moves the transform by this velocity, unlike Unity, where the physics step
		/// moves the body.
		/// </summary>
		public Vector3 velocity;
	}
	public class Material {
		public Color color = new Color(1, 1, 1, 1);
	}
	public class Renderer : Component {
		public Material material = new Material();
	}
	public class Animation : Behaviour {
		// No animation is played here; the renderer is not rebuilt.
		public void CrossFade(string animation){ }
	}
	public class AudioSource : Behaviour {
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop in this stub, unlike Unity, where it turns false when
		/// the clip ends.
		/// </summary>
		public void Play(){ isPlaying = true; }
		public void Stop(){ isPlaying = false; }
	}
	public class Camera : Behaviour {
		public static Camera main {
			get {
				GameObject go = GameObject.scene.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine("log: " + message); }
		public static void LogError(object message){ Console.WriteLine("error: " + message); }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float time;
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
		/// <summary>
		/// Always 0.02 s in this stub, unlike Unity, where it is the measured time of the last
		/// frame.
		/// </summary>
		public static float unscaledDeltaTime { get { return 0.02f; } }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Input {
		static KeyCode pressed, down;
		public static bool GetKeyDown(KeyCode key){ return key == down; }
		/// <summary>For the host: the key is down for the whole of the next frame.</summary>
		public static void Press(KeyCode key){ pressed = key; }
		internal static void NextFrame(){
			down = pressed;
			pressed = KeyCode.None;
		}
	}

	/// <summary>
	/// Keeps its keys in a small text file in the working folder, read at first use and written at each set.
	/// </summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				if(values == null){
					values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				}
				return values;
			}
		}
		public static int GetInt(string key, int defaultValue = 0){
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetInt(string key, int value){
			Values[key] = value;
			// Writes the file on every set in this stub, unlike Unity, which saves on
			// PlayerPrefs.Save or on quit.
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
		public static void DeleteAll(){
			Values.Clear();
			File.Delete(file);
		}
	}

	public static class Application {
		/// <summary>For the host: the scenes in build order, each a name and the builder of its objects.</summary>
		public static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		/// <summary>For the host: set by Quit, so the host ends its run.</summary>
		public static bool hasQuit;
		public static int loadedLevel = -1;
		public static string loadedLevelName = "";
		static int levelToLoad = -1;

		public static void LoadLevel(string name){
			int index = levels.FindIndex(l => l.Key == name);
			if(index < 0){
				Debug.Log("Level '" + name + "' is not in the scene list");
			}else {
				levelToLoad = index;
			}
		}
		public static void OpenURL(string url){ Debug.Log("OpenURL " + url); }
		public static void Quit(){ hasQuit = true; }

		/// <summary>
		/// For the host: one frame of 0.02 s. Start, FixedUpdate while time runs, Update, coroutines,
		/// then a pending scene load.
		/// </summary>
		public static void RunFrame(){
			Input.NextFrame();
			Time.time += Time.deltaTime;
			MonoBehaviour[] behaviours = GameObject.scene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
			foreach(MonoBehaviour behaviour in behaviours.Where(Runs).Where(b => !b.started)){
				behaviour.started = true;
				behaviour.Call("Start");
			}
			// Exactly one FixedUpdate per frame while time runs, unlike Unity, which runs as many
			// fixed steps as the elapsed time needs.
			if(Time.timeScale > 0){
				foreach(MonoBehaviour behaviour in behaviours.Where(b => b.started && Runs(b))){
					behaviour.Call("FixedUpdate");
				}
			}
			foreach(MonoBehaviour behaviour in behaviours.Where(b => b.started && Runs(b))){
				behaviour.Call("Update");
			}
			foreach(MonoBehaviour behaviour in behaviours){
				behaviour.StepRoutines();
			}
			if(levelToLoad >= 0){
				GameObject.scene.Clear();
				loadedLevel = levelToLoad;
				loadedLevelName = levels[loadedLevel].Key;
				levelToLoad = -1;
				levels[loadedLevel].Value();
			}
		}

		static bool Runs(MonoBehaviour behaviour){
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}
	}
}
