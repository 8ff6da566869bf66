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
		GameObject root = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Scenes/" + scene));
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

	static bool quit, paused;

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
		paused = false;
		if (serverClockAhead != 0f) SetServerClock(0f);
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
			case "drag":
				string[] drag = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				target = drag.Length == 3 ? Find(drag[0]) : null;
				if (target == null) output = "no active object named " + (drag.Length > 0 ? drag[0] : "");
				else Drag(target, new Vector2(Number(drag[1], 0f), Number(drag[2], 0f)));
				break;
			case "wait":
				if (paused) Away(Number(arg, 1f));
				else Engine.Run(Number(arg, 1f));
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Engine.Frame();
				break;
			case "pause":
				Engine.SendToAll("OnApplicationPause", true);
				Engine.SendToAll("OnApplicationFocus", false);
				paused = true;
				break;
			case "resume":
				paused = false;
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

	/// <summary>Frames a drag lasts: NGUI sends OnDrag with each frame's move.</summary>
	const int DragFrames = 10;

	/// <summary>
	/// A finger pressed on the target, moved by the distance (screen units) over DragFrames frames and
	/// lifted, as NGUI delivers it: OnPress true, OnDrag with each frame's move, OnPress false, and no
	/// click (the finger moved). The touch blocker swallows them.
	/// </summary>
	static void Drag(GameObject target, Vector2 distance)
	{
		Vector3 position = target.transform.position;
		Vector2 step = distance / DragFrames;
		Input.SetMousePosition(position);
		Input.SetMouseButton(true);
		bool blocked = Blocked();
		if (!blocked) UICamera.Press(target, true);
		Engine.Frame();
		for (int i = 0; i < DragFrames; i++)
		{
			position += (Vector3)step;
			Input.SetMousePosition(position);
			if (!blocked) UICamera.Notify(target, "OnDrag", step);
			Engine.Frame();
		}
		Input.SetMouseButton(false);
		if (!blocked && !Blocked()) UICamera.Press(target, false);
		else Console.WriteLine("touch blocked");
		Engine.Frame();
	}

	/// <summary>How far the stand-in time server's clock runs ahead of this machine's.</summary>
	static float serverClockAhead;

	/// <summary>
	/// The app in the background for that long: nothing of the game runs, the clock moves on. When
	/// frames keep pace with the wall clock it moves by itself; otherwise the time server's clock is
	/// put ahead by as much (the game's own reads of the machine's clock stay behind).
	/// </summary>
	static void Away(float seconds)
	{
		Engine.Background(seconds);
		if (!Engine.RealTime) SetServerClock(serverClockAhead + seconds);
	}

	/// <summary>Tells the time server (at http_proxy) how far ahead its clock runs.</summary>
	static void SetServerClock(float ahead)
	{
		serverClockAhead = ahead;
		string server = Environment.GetEnvironmentVariable("http_proxy");
		if (string.IsNullOrEmpty(server)) return;
		try
		{
			using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
				client.PostAsync(server, new System.Net.Http.StringContent(ahead.ToString(CultureInfo.InvariantCulture))).Wait();
		}
		catch (AggregateException)
		{
			Console.WriteLine("no time server at " + server);
		}
	}

	static bool Blocked()
	{
		GameController game = Singleton<GameController>.instance;
		return game != null && game.touchBlocker != null && game.touchBlocker.theCollider.enabled;
	}

	/// <summary>
	/// The active object of that name ("parent/name" names it under its parent, and so on up); one
	/// that can be clicked (its collider on) first.
	/// </summary>
	static GameObject Find(string name)
	{
		GameObject found = null;
		foreach (GameObject go in Engine.RootObjects())
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
				if (Named(t, name.Split('/')))
				{
					Collider c = t.GetComponent<Collider>();
					if (c != null && c.enabled) return t.gameObject;
					if (found == null) found = t.gameObject;
				}
		return found;
	}

	static bool Named(Transform t, string[] path)
	{
		for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != path[i]) return false;
		return true;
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
