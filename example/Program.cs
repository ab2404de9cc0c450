// The start: does the host's part that Unity's scenes would do. It hands the engine the scenes in
// build order, builds each scene's objects as the scripts look them up and wires their fields,
// then turns typed commands into the taps, keys and contacts of a player's device and the physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using BusSimulator;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Registry of the current scene's objects, keyed by full path and also by bare name. Each
	/// scene builder clears it first, so lookups only ever see the scene being built or running. It
	/// also holds inactive objects.
	/// </summary>
	static Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	/// <summary>
	/// Reads commands until input ends, a line is "quit", or a script calls Application.Quit.
	/// hasQuit is checked before each read, so a quit during a command ends the loop before the
	/// next line is read.
	/// </summary>
	public static void Main(){
		Console.WriteLine(Start());
		string line;
		while(!Application.hasQuit && (line = Console.ReadLine()) != null){
			if(line.Trim() == "quit"){
				break;
			}
			Console.WriteLine(Run(line));
		}
	}

	/// <summary>Hands the engine the scene list and loads Preload, which goes on to Splash.</summary>
	public static string Start(){
		// Clearing first keeps Preload at build index 0 when Start runs again; otherwise the scene
		// list would be appended a second time.
		Application.levels.Clear();
		Scene("Preload", () => Put<PreLoad>("Preload"));
		Scene("Splash", Splash);
		Scene("LoadingScene", () => Put<LoadManager>("LoadManager"));
		// Level1 to Level10 all use the same Level builder and take build indices 3 to 12.
		for(int level = 1 ; level <= 10 ; level++){
			Scene("Level" + level, Level);
		}
		// Resets a quit left over from an earlier run, which would otherwise stop the loops in
		// Main and "wait" at once.
		Application.hasQuit = false;
		// LoadLevel only marks the scene as pending; it is built at the end of the next RunFrame.
		Application.LoadLevel("Preload");
		// 0.06 / 0.02 rounds to three frames. The first builds Preload at its end; the next two
		// run its Start and whatever load that requests.
		return Run("wait 0.06");
	}

	/// <summary>
	/// The engine empties GameObject.scene before calling the builder; the wrapper does the same
	/// for this registry.
	/// </summary>
	static void Scene(string name, Action build){
		Application.levels.Add(new KeyValuePair<string, Action>(name, () => {
			objects.Clear();
			build();
		}));
	}

	/// <summary>Runs one command and returns what it prints, ending with the status line.</summary>
	public static string Run(string line){
		// Splits on single spaces, so doubled spaces give empty words. rest is everything after
		// the first word, which lets "show Main Camera" name an object with a space in it.
		string[] words = line.Trim().Split(' ');
		string rest = line.Trim().Substring(words[0].Length).Trim();
		string output = "";
		// The lookup runs for every command but is only used by send, show, enter, exit and
		// collide. For send, the object is the second word, so its name can't contain a space.
		GameObject target = Find(words[0] == "send" && words.Length > 1 ? words[1] : rest);
		switch(words[0]){
		case "send":
			if(words.Length < 3 || target == null){
				return "unknown object: " + line;
			}
			if(words.Length < 4){
				target.SendMessage(words[2]);
			}else {
				float number;
				bool flag;
				// The argument is tried as an invariant-culture float, then as a bool, then as an
				// object named by the remaining words. "1" becomes 1f, "true" a bool and "Stop1"
				// that GameObject.
				object value = float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number
					: bool.TryParse(words[3], out flag) ? flag : (object)Find(string.Join(" ", words.Skip(3)));
				if(value == null){
					return "unknown object: " + line;
				}
				// The default RequireReceiver option logs an error when no behaviour on the target
				// has the method.
				target.SendMessage(words[2], value);
			}
			break;
		case "key":
			KeyCode key;
			if(words.Length < 2 || !Enum.TryParse(words[1], out key)){
				return "unknown key: " + line;
			}
			// Press makes the key count as down only for the single frame run next; NextFrame
			// clears it afterwards.
			Input.Press(key);
			Application.RunFrame();
			break;
		case "wait":
			float seconds;
			if(words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)){
				return "unknown wait: " + line;
			}
			// Runs round(seconds / 0.02) frames, so "wait 1" runs 50. The count uses unscaled
			// time, so frames still run while timeScale is 0. It stops early once a script quits.
			for(int frame = 0 ; frame < Math.Round(seconds / Time.unscaledDeltaTime) && !Application.hasQuit ; frame++){
				Application.RunFrame();
			}
			break;
		case "show":
			if(target == null){
				return "unknown object: " + line;
			}
			output = Show(target);
			break;
		case "enter":
		case "exit":
		case "collide":
			// The bus is looked up by name, so these three commands only work in a Level scene.
			// The target receives the bus's Collider, just as a real contact would deliver it.
			GameObject bus = Find("Bus");
			if(target == null || bus == null){
				return "unknown object: " + line;
			}
			if(words[0] == "collide"){
				target.SendMessage("OnCollisionEnter", new Collision { collider = bus.GetComponent<Collider>() });
			}else {
				target.SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", bus.GetComponent<Collider>());
			}
			break;
		default:
			return "unknown command: " + line;
		}
		// Every successful command ends with this status line; failures return only their error.
		return output + Application.loadedLevelName + " state=" + GlobalScript.gameState + " level=" + GlobalScript.currentLevel
			+ " max=" + GlobalScript.GetMaxLevelNo() + " timeScale=" + Time.timeScale + " volume=" + AudioListener.volume;
	}

	/// <summary>Makes an object by its path, with the parents it lacks, known by its path and its name.</summary>
	static GameObject Make(string path){
		// Splits at the last slash, so "UI Root/Camera/Loading" is named Loading. Its missing
		// ancestors "UI Root" and "UI Root/Camera" are made first through Obtain.
		int slash = path.LastIndexOf('/');
		GameObject go = new GameObject(path.Substring(slash + 1));
		if(slash >= 0){
			string parentPath = path.Substring(0, slash);
			go.transform.parent = Obtain(parentPath).transform;
		}
		// The path key is always set, but the name key only for the first object with that name.
		// "Container" therefore finds ".../MainMenu/Container", not its child
		// ".../Container/Container".
		objects[path] = go;
		if(!objects.ContainsKey(go.name)){
			objects[go.name] = go;
		}
		return go;
	}

	static GameObject Obtain(string path){
		// Reusing an existing object lets several Put calls on one path stack components on it. A
		// bare path that matches an earlier object's name returns that object rather than a new
		// root.
		return Find(path) ?? Make(path);
	}

	static T Put<T>(string path) where T : Component, new() {
		// Adds a new component on every call, even if one of that type is already there.
		return Obtain(path).AddComponent<T>();
	}

	static GameObject Off(string path){
		GameObject go = Obtain(path);
		// The object is inactive, so GameObject.Find, SendMessage and RunFrame skip it, while
		// Host.Find still returns it.
		go.SetActive(false);
		return go;
	}

	static void Hidden(string path){
		TweenAlpha alpha = Put<TweenAlpha>(path);
		// The object starts fully transparent with its tween stopped, so a later TweenAlpha.Begin
		// fades it in from 0.
		alpha.value = 0;
		alpha.enabled = false;
	}

	static void OutOfView(string path){
		Put<SpringPanel>(path).enabled = false;
		// Parks the panel at y 1000 with its spring off until a script enables it with a target.
		Find(path).transform.localPosition = new Vector3(0, 1000, 0);
	}

	static void Splash(){
		string menu = "UI Root/Camera/MainMenu/Container/Container/";
		SplashScene splash = Put<SplashScene>("SplashScene");
		foreach(string button in new[] { "Play", "Sound", "Quit", "More", "Rate", "Privacy" }){
			Put<UIButton>(menu + button);
		}
		splash.soundSprite = Put<UISprite>(menu + "Sound");
		Put<UIButton>("UI Root/Camera/ExitMenu/Container/Container/Yes");
		Put<UIButton>("UI Root/Camera/ExitMenu/Container/Container/No");
		// The digits give Level1 to Level9 and then Level0, ten buttons in that order.
		splash.levelButtons = "1234567890".Select(n => Put<UISprite>("UI Root/Camera/LevelSelect/Level" + n).gameObject).ToArray();
		foreach(GameObject button in splash.levelButtons){
			button.AddComponent<UIButton>();
		}
		splash.loadingPanel = Off("UI Root/Camera/Loading");
		Hidden("UI Root/Camera/MainMenu/Container/Container");
		Hidden("UI Root/Camera/ExitMenu");
		Hidden("UI Root/Camera/LevelSelect");
	}

	static void Level(){
		string ui = "UI Root/Camera/";
		// Make rather than Obtain: the registry was just cleared, so each name here is new.
		GameObject bus = Make("Bus");
		bus.tag = "Player";
		bus.AddComponent<Rigidbody>();
		bus.AddComponent<Collider>();
		bus.AddComponent<RadarSystem>();
		GameObject mainCamera = Make("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		Make("PassangerDirection").transform.position = new Vector3(5, 0, 0);
		Make("TouchWheel");
		// MAIN is also the EventHandler's EventReceiveObj, set further down, so driving messages
		// reach this BusPhysics and move the bus's Rigidbody.
		Put<BusPhysics>("MAIN").bus = bus.rigidbody;
		Put<AudioSource>("TypeSoundEffect");
		Put<SimpleRotate>("RadarArrow").target = bus.transform;

		Put<UILabel>(ui + "LevelFailed/Texture/ReferenceLabel");
		foreach(string panel in new[] { "LevelFailed", "LevelSuccess", "Pause", "MissionBriefing" }){
			OutOfView(ui + panel);
		}
		// The text is set before the TypewriterEffect is added and left disabled. Its Start, which
		// copies and clears the text, runs only once a script enables it.
		Put<UILabel>(ui + "MissionBriefing/Texture/Mission").text = "Pick up the passengers waiting at each stop before time runs out.";
		Put<TypewriterEffect>(ui + "MissionBriefing/Texture/Mission").enabled = false;
		for(int page = 1 ; page <= 3 ; page++){
			Hidden(ui + "Tutorial" + page);
			Put<UIButton>(ui + "Tutorial" + page + "/Texture/Close");
			Put<UIButton>(ui + "Tutorial" + page + "/Texture/Next");
		}
		EventHandler eventHandler = Put<EventHandler>(ui + "GameUI/Controls/EventHandler");
		eventHandler.EventReceiveObj = Find("MAIN");
		eventHandler.gearButton = Put<UIButton>(ui + "GameUI/Controls/Gear");

		GameManager manager = Put<GameManager>("GameManager");
		manager.HandlerObj = Make(ui + "GameUI/Handle");
		// Controls was created as the parent of EventHandler above; moving this line earlier would
		// make Find return null.
		manager.ControllerObj = Find(ui + "GameUI/Controls");
		manager.openDoorObj = Off(ui + "GameUI/OpenDoor");
		manager.closeDoorObj = Off(ui + "GameUI/CloseDoor");
		manager.trafficSpawnerObj = Off("TrafficSpawner");
		manager.playTimeSlider = Put<UISlider>(ui + "Panel/TimeBar");
		manager.playHealthSlider = Put<UISlider>(ui + "Panel/HealthBar");
		manager.fuelSlider = Put<UISlider>(ui + "Panel/FuelBar");
		manager.timeSliderLabel = Put<UILabel>(ui + "Panel/TimeBar/TimeLabel");
		manager.playTime = 90;
		manager.playerHealth = 100;
		manager.fuelState = 500;
		manager.Target = new GameObject[2];
		manager.stationcamera = new GameObject[2];
		int passengers = 0;
		for(int i = 0 ; i < 2 ; i++){
			string stop = "Stop" + (i + 1);
			manager.Target[i] = Make(stop);
			manager.Target[i].AddComponent<Renderer>();
			RingSign ringSign = manager.Target[i].AddComponent<RingSign>();
			ringSign.indicator = manager.Target[i];
			ringSign.signing = true;
			Put<FrontTrigger>(stop + "/Front").ringSign = ringSign;
			Put<BackTrigger>(stop + "/Back").ringSign = ringSign;
			// The inner loop runs 2 - i times, and the counter runs across both stops. Stop1 gets
			// Passanger1 and Passanger2, and Stop2 gets Passanger3.
			for(int p = i ; p < 2 ; p++){
				passengers = passengers + 1;
				Put<Passanger>(stop + "/Passanger" + passengers).gameObject.tag = "Passanger";
				Put<Animation>(stop + "/Passanger" + passengers);
			}
			// Station cameras start inactive, so Camera.main keeps returning "Main Camera".
			manager.stationcamera[i] = Off("StationCamera" + (i + 1));
			manager.stationcamera[i].AddComponent<Camera>();
		}

		UIManager uiManager = Put<UIManager>("UIManager");
		uiManager.controlUI = manager.ControllerObj;
		uiManager.handleTexture = manager.HandlerObj;
		uiManager.pauseButton = Put<UIButton>(ui + "Panel/PauseButton").gameObject;
		uiManager.HealthBar = manager.playHealthSlider.gameObject;
		uiManager.TimeBar = manager.playTimeSlider.gameObject;
		uiManager.needle = Put<TweenRotation>(ui + "Panel/Speedometer/Needle").gameObject;
	}

	/// <summary>An object of this scene by its path or its name, active or not.</summary>
	public static GameObject Find(string name){
		GameObject go;
		return objects.TryGetValue(name, out go) ? go : null;
	}

	static string Show(GameObject go){
		StringBuilder text = new StringBuilder(go.name + (go.activeInHierarchy ? " active" : " inactive")
			+ " localPosition=" + go.transform.localPosition + " eulerAngles=" + go.transform.eulerAngles + "\n");
		// Lists each non-Transform component's public instance fields and non-indexed properties,
		// skipping those declared on Component or object. Behaviour.enabled is still shown, and
		// property getters such as UISlider.value run.
		foreach(Component component in go.GetComponents<Component>().Where(c => !(c is Transform))){
			text.Append("  " + component.GetType().Name);
			foreach(MemberInfo member in component.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)){
				if(member.DeclaringType == typeof(Component) || member.DeclaringType == typeof(object)){
					continue;
				}
				FieldInfo field = member as FieldInfo;
				PropertyInfo property = member as PropertyInfo;
				if(field != null || property != null && property.GetIndexParameters().Length == 0){
					text.Append(" " + member.Name + "=" + Format(field != null ? field.GetValue(component) : property.GetValue(component)));
				}
			}
			text.Append("\n");
		}
		return text.ToString();
	}

	static string Format(object value){
		if(value == null){
			return "null";
		}
		if(value is GameObject){
			return ((GameObject)value).name;
		}
		if(value is Component){
			return ((Component)value).gameObject.name;
		}
		// Strings are enumerable chars, so they are excluded here and printed whole. Other
		// collections print as bracketed lists, each element formatted recursively.
		if(value is IEnumerable && !(value is string)){
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
