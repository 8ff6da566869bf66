// The host: plays the part of Unity's player for this game. It loads a scene by name (its root
// component), runs frames at a fixed step and reads typed commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>The scenes of the build by name, each with the root component the scene holds.</summary>
	public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
	{
		{ "GameScene", () => new GameObject("GameController").AddComponent<GameController>() },
		{ "HubScene", () => SampleScene("HubScene") },
		{ "AdScene", () => SampleScene("AdScene") },
		{ "FlurryScene", () => SampleScene("FlurryScene") },
		{ "GameKitScene", () => SampleScene("GameKitScene") },
		{ "SocialScene", () => SampleScene("SocialScene") },
		{ "StoreScene", () => SampleScene("StoreScene") },
		{ "NativeScene", () => { } },
	};

	/// <summary>
	/// A sample scene's content, the placeholder prefab Prefabs/Scenes/&lt;scene&gt;: its root carries the
	/// scene's script, and each button calls the script's method named after it ("Method:argument"
	/// passes a string), as the scene's editor bindings did.
	/// </summary>
	static void SampleScene(string scene)
	{
		GameObject root = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Scenes/" + scene));
		root.name = scene;
		MonoBehaviour script = root.GetComponent<MonoBehaviour>();
		foreach (UIButton button in root.GetComponentsInChildren<UIButton>(true))
		{
			string[] binding = button.name.Split(new[] { ':' }, 2);
			System.Reflection.MethodInfo method = script.GetType().GetMethod(binding[0]);
			object[] args = binding.Length > 1 ? new object[] { binding[1] } : null;
			button.onClick.Add(new EventDelegate(delegate () { method.Invoke(script, args); }));
		}
	}

	/// <summary>Where a tap lands on the screen.</summary>
	public static Vector3 stagePoint = new Vector3(360, 640, 0);

	static bool quit;

	public static int Main(string[] args)
	{
		Engine.RealTime = true;
		Start(args.Length > 0 ? args[0] : "GameScene");
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
			Execute(line);
		if (!quit) Execute("quit");
		return 0;
	}

	/// <summary>Loads the named scene and runs its first frame.</summary>
	public static void Start(string scene)
	{
		quit = false;
		Application.levels = new List<string>(scenes.Keys).ToArray();
		Engine.SceneLoader = name => scenes[name]();
		Engine.QuitHandler = () => quit = true;
		Engine.LoadSceneNow(scene);
		Engine.Frame();
	}

	/// <summary>Runs one typed command; returns what it printed.</summary>
	public static string Execute(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return "";
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		string output = "";
		switch (parts[0])
		{
			case "tap":
				for (int i = 0, n = (int)Number(arg, 1f); i < n; i++) Touch(null, Engine.FrameTime);
				break;
			case "hold":
				Touch(null, Number(arg, 1f));
				break;
			case "click":
				GameObject target = Find(arg);
				if (target == null) output = "no active object named " + arg;
				else Touch(target, Engine.FrameTime);
				break;
			case "wait":
				Engine.Run(Number(arg, 1f));
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Engine.Frame();
				break;
			case "pause":
				Engine.SendToAll("OnApplicationPause", true);
				Engine.SendToAll("OnApplicationFocus", false);
				break;
			case "resume":
				Engine.SendToAll("OnApplicationFocus", true);
				Engine.SendToAll("OnApplicationPause", false);
				Engine.Frame();
				break;
			case "screen":
				output = Screen();
				break;
			case "invite":
				// the player's answer to the open invite dialog: the friends picked, or cancel
				if (!Soomla.Profile.SoomlaProfile.AnswerInvite(arg == "cancel" ? null : arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))) output = "no invite dialog open";
				else Engine.Frame();
				break;
			case "quit":
				Engine.SendToAll("OnApplicationQuit", null);
				quit = true;
				break;
			default:
				output = "unknown command: " + parts[0];
				break;
		}
		if (output.Length > 0) Console.WriteLine(output);
		return output;
	}

	/// <summary>
	/// A press and release on the target (null: the stage) as NGUI delivers them: OnPress true,
	/// frames while held, OnPress false, then the click. The touch blocker swallows both.
	/// </summary>
	static void Touch(GameObject target, float seconds)
	{
		Input.SetMousePosition(target != null ? target.transform.position : stagePoint);
		Input.SetMouseButton(true);
		bool blocked = Blocked();
		if (!blocked) UICamera.Press(target, true);
		Engine.Run(seconds);
		Input.SetMouseButton(false);
		if (!blocked && !Blocked())
		{
			GameObject receiver = target ?? UICamera.fallThrough;
			UICamera.Press(target, false);
			if (UICamera.onClick != null) UICamera.onClick(receiver);
			if (receiver != null) receiver.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		else Console.WriteLine("touch blocked");
		Engine.Frame();
	}

	static bool Blocked()
	{
		GameController game = Singleton<GameController>.instance;
		return game != null && game.touchBlocker != null && game.touchBlocker.theCollider.enabled;
	}

	/// <summary>The active object of that name; one that can be clicked (its collider on) first.</summary>
	static GameObject Find(string name)
	{
		GameObject found = null;
		foreach (GameObject go in Engine.RootObjects())
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
				if (t.name == name)
				{
					Collider c = t.GetComponent<Collider>();
					if (c != null && c.enabled) return t.gameObject;
					if (found == null) found = t.gameObject;
				}
		return found;
	}

	/// <summary>The display: what each layer shows, with the text of its active labels, and the currencies.</summary>
	static string Screen()
	{
		StringBuilder s = new StringBuilder();
		PYGameLayerController layers = Singleton<PYGameLayerController>.instance;
		if (layers != null)
			foreach (KeyValuePair<PYGameLayerController.PYGameLayerType, PYGameLayer> layer in layers.gameLayers)
				foreach (Transform child in layer.Value.transform)
				{
					if (!child.gameObject.activeInHierarchy) continue;
					s.Append("[" + layer.Key + "] " + child.name);
					foreach (UILabel label in child.GetComponentsInChildren<UILabel>())
						if (!string.IsNullOrEmpty(label.text)) s.Append(" | " + label.name + ": " + label.text.Replace("\n", " "));
					s.AppendLine();
				}
		else
			foreach (GameObject go in Engine.RootObjects())
				foreach (UnityEngine.UI.Text text in go.GetComponentsInChildren<UnityEngine.UI.Text>())
					if (!string.IsNullOrEmpty(text.text)) s.AppendLine(text.name + ": " + text.text);
		if (Singleton<CurrencyManager>.instance != null)
		{
			s.Append("currencies:");
			foreach (CurrencyManager.CurrencyType type in Enum.GetValues(typeof(CurrencyManager.CurrencyType)))
				s.Append(" " + type + "=" + Singleton<CurrencyManager>.instance.GetCurrency(type).ToString("0.##", CultureInfo.InvariantCulture));
		}
		return s.ToString().TrimEnd();
	}

	static float Number(string s, float fallback)
	{
		float v;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : fallback;
	}
}
