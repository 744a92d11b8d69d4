// The console host: it plays the Unity player's part. It builds the Loading and Main scenes in code,
// as the editor's scene data would, registers the marker prefabs, and runs the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Host
{
	/// <summary>Every object of the Main scene that carries a screen script, named like the script.</summary>
	private static readonly Type[] screens = {
		typeof(MainGUI), typeof(GameGUI), typeof(VSLocalGUI), typeof(RoundGUI), typeof(PauseBoardGUI), typeof(EndBoardGUI),
		typeof(VSEndBoardGUI), typeof(ShopGUI), typeof(RankGUI), typeof(AboutUsGUI), typeof(LanguageGUI), typeof(BonusGUI),
		typeof(ExitGUI), typeof(RateNowGUI), typeof(MessageGUI), typeof(ExceedOnlineTimesGUI), typeof(OnlineTypeSelectionGUI),
		typeof(OnlineWaitingGUI), typeof(OnlineReadyGUI), typeof(OnlineCoopGUI), typeof(OnlineVSGameGUI), typeof(OnlineCoopEndGUI),
		typeof(OnlineVSEndGUI), typeof(OnlineDisconnectGUI)
	};

	/// <summary>GameObject fields whose screen is not named by the field.</summary>
	private static readonly Dictionary<string, string> table = new Dictionary<string, string> {
		{ "objRoundBoard", "RoundGUI" }, { "objFinishBoard", "EndBoardGUI" }, { "objPauseBoard", "PauseBoardGUI" },
		{ "coopGUI", "OnlineCoopGUI" }, { "vsGUI", "OnlineVSGameGUI" },
		{ "localCoopGameGUI", "GameGUI" }, { "localVSGameGUI", "VSLocalGUI" },
		{ "VSLocalGUI.endGameGUI", "VSEndBoardGUI" }, { "OnlineVSGameGUI.endGameGUI", "OnlineVSEndGUI" },
		{ "OnlineCoopGUI.endGameGUI", "OnlineCoopEndGUI" }
	};

	/// <summary>Parts of the round board that MainController holds: they live on the board.</summary>
	private static readonly string[] roundBoardParts = { "roundNum", "objRoundBoardWin", "objRoundBoardLose" };

	private static Dictionary<string, GameObject> objects;
	/// <summary>Between `pause` and `resume` the player runs no frames.</summary>
	private static bool paused;
	private static SpriteText loadingText;

	/// <summary>The Loading scene's text, as it was shown.</summary>
	public static string LoadingText { get; private set; }

	/// <summary>
	/// Starts the game as the player does: a fresh run of the game's code, the Loading scene, and the
	/// Main scene that Loading asks for.
	/// </summary>
	public static void Start()
	{
		EngineHost.Reset();
		paused = false;
		foreach (Type type in typeof(GameUtil).Assembly.GetTypes()) {
			FieldInfo instance = type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
			if (instance != null) instance.SetValue(null, null);
		}
		AdManager.bannerShowing = AdManager.interstitialCached = false;
		GameCenterMultiplayerBinding.outbox.Clear();
		EngineHost.RegisterScene("Loading", BuildLoading);
		EngineHost.RegisterScene("Main", BuildMain);
		EngineHost.LoadScene("Loading");
		EngineHost.Frame();
		LoadingText = loadingText.Text;
		EngineHost.Frame();
	}

	private static void BuildLoading()
	{
		GameObject loading = new GameObject("Loading");
		Loading script = loading.AddComponent<Loading>();
		loadingText = script.txtMessage = Child(loading, "txtMessage").AddComponent<SpriteText>();
	}

	private static void BuildMain()
	{
		objects = new Dictionary<string, GameObject>();
		GameObject main = Add("MainController", typeof(MainController));
		main.AddComponent<AudioSource>().clip = new AudioClip { name = "menu_music" };
		Add("_Audio", null).AddComponent<AudioSource>();
		Add("Camera", null).AddComponent<Camera>();
		foreach (Type screen in screens) Add(screen.Name, screen).active = screen == typeof(MainGUI);
		Add("IABAndroidEventListener", typeof(IABAndroidEventListener));
		Add("GameCenterController", typeof(GameCenterController));
		foreach (GameObject obj in objects.Values.ToList()) {
			Component script = obj.GetComponent(obj.name);
			if (script != null) Join(obj, script);
		}
		for (int id = 0; id < 10; id++) EngineHost.RegisterPrefab("_Marker/Marker" + id, BuildMarkers(id));
	}

	private static GameObject Add(string name, Type script)
	{
		GameObject obj = new GameObject(name);
		if (script != null) AddComponent(obj, script);
		objects[name] = obj;
		return obj;
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	private static Component AddComponent(GameObject obj, Type type)
	{
		return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(obj, null);
	}

	/// <summary>
	/// Fills the script's empty public fields: a screen script's type gets that screen's script, a
	/// GameObject named like a screen (or in the table) gets the screen, anything else a new child.
	/// </summary>
	private static void Join(GameObject obj, Component script)
	{
		string owner = script.GetType().Name;
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			Type type = field.FieldType;
			if (field.GetValue(script) != null || !(typeof(UnityEngine.Object).IsAssignableFrom(type) || type == typeof(SimpleSprite[]))) continue;
			GameObject target = objects.Values.FirstOrDefault(o => o.GetComponent(type.Name) != null);
			if (target != null) {
				field.SetValue(script, target.GetComponent(type.Name));
				continue;
			}
			string screen;
			if (!table.TryGetValue(owner + "." + field.Name, out screen) && !table.TryGetValue(field.Name, out screen)) {
				screen = objects.Keys.FirstOrDefault(k => k.Equals(field.Name, StringComparison.OrdinalIgnoreCase));
			}
			if (type == typeof(GameObject) && screen != null) {
				field.SetValue(script, objects[screen]);
				continue;
			}
			GameObject parent = owner == "MainController" && roundBoardParts.Contains(field.Name) ? objects["RoundGUI"] : obj;
			if (type == typeof(SimpleSprite[])) {
				field.SetValue(script, Enumerable.Range(0, 5).Select(i => Child(parent, field.Name + i).AddComponent<SimpleSprite>()).ToArray());
				continue;
			}
			GameObject child = Child(parent, field.Name);
			if (field.Name.StartsWith("markerPoint")) {
				bool left = field.Name.EndsWith("Left");
				child.AddComponent<SimpleSprite>();
				child.transform.localPosition = new Vector3(left ? -240 : 240, 0, 0);
				if (owner == "VSLocalGUI") child.tag = left ? "ImgPlayer1" : "ImgPlayer2";
			}
			if (owner == "VSEndBoardGUI" && field.Name.StartsWith("player")) {
				child.transform.localPosition = new Vector3(field.Name == "player1" ? -240 : 240, 0, 0);
			}
			field.SetValue(script, type == typeof(GameObject) ? child : (object)AddComponent(child, type));
		}
	}

	/// <summary>The prefab of image id's differences: five markers, tagged Diff1 to Diff5, inside the picture.</summary>
	private static GameObject BuildMarkers(int id)
	{
		GameObject root = new GameObject("Marker" + id);
		for (int i = 1; i <= 5; i++) {
			GameObject diff = Child(root, "Diff" + i);
			diff.tag = "Diff" + i;
			diff.transform.localPosition = new Vector3(i * 35 - 105, (id % 5) * 20 - 40, 0);
			Marker marker = diff.AddComponent<Marker>();
			marker.imgMarkerL = Child(diff, "imgMarkerL").AddComponent<SimpleSprite>();
			marker.imgMarkerL.Hide(true);
			marker.btnMarkerL = Child(diff, "btnMarkerL").AddComponent<UIButton>();
		}
		return root;
	}

	/// <summary>Runs one command line; false once the game has quit.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0]) {
			case "click":
				Send(words[1], words[2], null);
				break;
			case "radio":
				string[] path = words[1].Split('/');
				GameObject screen = GameObject.Find(path[0]);
				UIRadioBtn radio = screen == null ? null : screen.GetComponentsInChildren<UIRadioBtn>().FirstOrDefault(r => r.gameObject.name == path[1]);
				if (radio == null) Console.WriteLine("no active radio button " + words[1]);
				else radio.Value = true;
				break;
			case "tap":
				bool right = words.Length > 2 && words[2] == "right";
				GameObject marker = GameObject.FindGameObjectsWithTag(words[1]).FirstOrDefault(o => right == o.transform.position.x > 0);
				if (marker == null) Console.WriteLine("no difference " + words[1] + " in play");
				else marker.SendMessage("ClickMarker");
				break;
			case "mouse":
				Input.touchCount = 0;
				Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
				break;
			case "touches":
				Input.touchCount = 2;
				Input.touches = new[] {
					new Touch { position = new Vector2(Number(words[1]), Number(words[2])) },
					new Touch { position = new Vector2(Number(words[3]), Number(words[4])) }
				};
				break;
			case "key":
				Input.keysDown.Add(KeyCode.Escape);
				if (!paused) EngineHost.Frame();
				Input.keysDown.Remove(KeyCode.Escape);
				return true;
			case "wait":
				// The game's button guards measure the wall clock: a wait lets up to a second of it pass,
				// and all of it while paused, when no frames run.
				Thread.Sleep((int)((paused ? Number(words[1]) : Math.Min(Number(words[1]), 1)) * 1000));
				if (!paused) EngineHost.Run(Number(words[1]));
				return true;
			case "pause":
			case "resume":
				paused = words[0] == "pause";
				EngineHost.SendToAll("OnApplicationPause", paused);
				break;
			case "quit":
				Application.Quit();
				return false;
			case "show":
				Show();
				break;
			case "match":
				GameCenterMultiplayerManager.matchFound?.Invoke(new[] { words[1] }, new[] { words[2] });
				break;
			case "peer":
				Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : string.Empty);
				break;
			case "drop":
				GameCenterMultiplayerManager.playerDisconnected?.Invoke(words[1]);
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				return true;
		}
		if (!paused) EngineHost.Frame();
		return !EngineHost.QuitRequested;
	}

	/// <summary>Only the screens take clicks and messages.</summary>
	private static void Send(string objectName, string method, string message)
	{
		GameObject target = GameObject.Find(objectName);
		if (!screens.Any(s => s.Name == objectName)) Console.WriteLine("no such screen " + objectName);
		else if (target == null) Console.WriteLine("no active object " + objectName);
		else target.SendMessage(method, message);
	}

	private static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>The screens in view with their texts, the ones parked out of view, then the game's state.</summary>
	public static void Show()
	{
		List<string> parked = new List<string>();
		foreach (Type type in screens) {
			GameObject screen = GameObject.Find(type.Name);
			if (screen == null) continue;
			if (screen.transform.position.y != 0) {
				parked.Add(type.Name);
				continue;
			}
			Console.WriteLine("[" + type.Name + "]");
			foreach (SpriteText text in screen.GetComponentsInChildren<SpriteText>()) {
				if (!text.IsHidden && text.Text != string.Empty) Console.WriteLine("  " + text.gameObject.name + " = " + text.Text.Replace("\n", "\\n"));
			}
		}
		if (parked.Count > 0) Console.WriteLine("parked: " + string.Join(", ", parked));
		GameUtil game = GameUtil.GetInstance();
		RecordUtil record = RecordUtil.GetInstance();
		float time = game.gameMode == GameMode.ONLINE_COOP ? OnlineCoopGUI.remainTime : GameGUI.remainTime;
		int found = game.pointLeft == null ? 0 : game.pointLeft.GetComponentsInChildren<Marker>().Count(m => m.isTouched);
		Console.WriteLine("mode=" + game.gameMode + " status=" + game.status + " round=" + (game.GetCurrentRound() + 1)
			+ " score=" + game.GetCurrentScore() + " time=" + time.ToString("0.0", CultureInfo.InvariantCulture)
			+ " tips=" + record.TipsItemCount + " clocks=" + record.ClockItemCount
			+ " audio=" + (AudioUtil.GetInstance().GetAudioState() ? "on" : "off") + " found=" + found + "/5"
			+ (game.gameMode == GameMode.VS || game.gameMode == GameMode.ONLINE_VS ? " wins=" + game.player1WinCount + "-" + game.player2WinCount : ""));
	}
}
