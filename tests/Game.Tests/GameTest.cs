using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game scene the README's way on a fresh save folder, and drives it with the host's
/// typed commands.
/// </summary>
public abstract class GameTest
{
	static GameTest()
	{
		StartTimeServer();
	}

	/// <summary>The stand-in time server, and the proxy setting that points the game's time requests at it.</summary>
	static void StartTimeServer()
	{
		TcpListener free = new TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Process server = Process.Start(new ProcessStartInfo("python3", Path.Combine(AppContext.BaseDirectory, "time_server.py") + " " + port) { UseShellExecute = false, RedirectStandardError = true });
		server.BeginErrorReadLine();
		for (int i = 0; i < 100; i++)
		{
			try { new TcpClient("127.0.0.1", port).Close(); break; }
			catch (SocketException) { System.Threading.Thread.Sleep(50); }
		}
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		AppDomain.CurrentDomain.ProcessExit += delegate { server.Kill(); };
	}

	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "band-game-tests", Guid.NewGuid().ToString("N"));

	/// <summary>
	/// A fresh player on this test's own save folder; unless asked, today's login bonus counts as
	/// claimed, so that its calendar doesn't come up. A script exception fails the test.
	/// </summary>
	protected void Launch(string scene = "GameScene", bool claimedToday = true)
	{
		Engine.ThrowExceptions = true;
		Application.persistentDataPath = saveFolder;
		if (claimedToday) ESHelper.SaveValue(Constants.JSON_KEY_LOGINBONUS_LAST_CLAIM, DateTime.UtcNow.ToString());
		UICamera.onClick = null;
		UnityEngine.Random.InitState(1);
		Localization.Reload();
		Program.Start(scene);
	}

	/// <summary>
	/// Launches past the intro comic and the forced tutorial, as a returning player, with the initial
	/// gems (skipping the last group completes the steps before it, without the first group's reward).
	/// </summary>
	protected void Play()
	{
		Launch();
		Run("click Skip", "wait 1");
		Singleton<GameController>.instance.testUI.btn_Skip_Tutorial_Minigame();
		Run("wait 1");
	}

	/// <summary>Quits and starts again on the same save.</summary>
	protected void Relaunch()
	{
		Run("quit");
		Launch();
	}

	/// <summary>Runs frames, a little slower than the game's clock, until the server's time has been claimed.</summary>
	protected static void WaitForServerTime()
	{
		for (int i = 0; i < 300 && !Singleton<TimeController>.instance.isOnline; i++)
		{
			System.Threading.Thread.Sleep(10);
			Engine.Frame();
		}
		Engine.Frame();
	}

	protected string Run(params string[] commands)
	{
		string output = "";
		foreach (string c in commands) output += Program.Execute(c) + "\n";
		return output;
	}

	/// <summary>Drags the scroll view (by name) until the item sits at the centre of its window, as a swipe would.</summary>
	protected void DragToCentre(string scrollView, Transform item)
	{
		Vector3[] window = item.GetComponentInParent<UIScrollView>().panel.worldCorners;
		Run("drag " + scrollView + " " + ((window[0].x + window[2].x) / 2 - item.position.x) + " 0");
	}

	protected static T Get<T>() where T : PYUIObject
	{
		return Singleton<PYUIController>.instance.Get<T>();
	}

	protected static double Cash { get { return Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.CASH); } }
	protected static double Gems { get { return Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.PREMIUM); } }
	protected static float Value(GameValueManager.GameValueType type) { return Singleton<GameValueManager>.instance.GetValue(type); }

	protected static bool Shown<T>() where T : PYUIObject
	{
		T ui = Get<T>();
		return ui != null && ui.gameObject.activeInHierarchy;
	}
}
