// Console host: does the engine's part. It builds the scenes in code (blank placeholders for the art),
// plays the commands typed on standard input, one a line, and prints what the player would see change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Host keeps no per-command state of its own except slot; everything else lives in the engine's
/// statics. So Start must run before any Run, because it registers Build as the builder that
/// Engine.Frame calls on a level change.
/// </summary>
public static class Host {
	/// <summary>
	/// Simulated seconds per frame passed to Engine.Frame. For example, "wait 1" becomes
	/// Math.Round(1 / 0.02) = 50 frames, and each click or key command advances two frames of this
	/// length.
	/// </summary>
	const float step = 0.02f;
	/// <summary>
	/// Position counter for Button: each button sits at x = slot * 2, so no two buttons share a
	/// point a click could land on. Build resets it for every scene.
	/// </summary>
	static int slot;

	/// <summary>
	/// Reads commands until standard input ends or something sets Application.quit.
	/// </summary>
	public static void Main() {
		Start();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>A fresh run: what a new process would have, then the main menu.</summary>
	public static void Start() {
		// Clears the static state a previous run, such as an earlier test in the same process,
		// leaves behind: prefs, time scale, quit flag, platform, axes and the two static flags of
		// the menu and shop scripts.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Application.quit = false;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Input.axes.Clear();
		mainmenu.IsBack = excavatorselectionscript.selection = false;
		// Must be set before the first load, because Engine.Frame calls builder as soon as it
		// takes a pending level.
		Engine.builder = Build;
		// Goes through Run like any typed line, so the menu's first frames run and its texts are
		// printed.
		Run("load 1");
	}

	/// <summary>
	/// Runs one command, then prints one line for each Snap entry that is new or whose text differs
	/// from the snapshot taken before. Entries that disappear are not reported.
	/// </summary>
	public static void Run(string line) {
		// The first object in GameObject.all marks the scene. A load clears the list and Build
		// starts it with a fresh camera, so a different first object means the scene was replaced.
		var first = GameObject.all.FirstOrDefault();
		var before = Snap();
		// A blank line splits into an empty array, so w[0] throws IndexOutOfRangeException and
		// ends in "can't read". KeyNotFoundException from Find or from a scene out of range prints
		// "no … here" instead.
		try { Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
		catch (KeyNotFoundException e) { Console.WriteLine("no " + e.Message + " here"); return; }
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { Console.WriteLine("can't read: " + line); return; }
		// Engine.Frame builds the new scene at the end of a frame, after that frame's scripts ran,
		// so one more frame is needed for the new scripts to get Awake, Start and a first Update.
		if (GameObject.all.FirstOrDefault() != first) {
			Engine.Frame(step);
			Console.WriteLine("scene " + Application.loadedLevel);
			// The baseline becomes the new scene without its texts. The next comparison then
			// prints every text of the scene, but none of the unchanged shown or hidden lines. The
			// old scene's keys are gone anyway.
			before = Snap().Where(e => !(e.Key is TextMesh)).ToDictionary(e => e.Key, e => e.Value);
		}
		foreach (var e in Snap()) {
			string old;
			if (!before.TryGetValue(e.Key, out old) || old != e.Value) Console.WriteLine(e.Value);
		}
	}

	static void Do(string[] w) {
		switch (w[0]) {
		// The mouse goes to the object's world position, which the stub's raycast reads as screen
		// x and y. The button is down for exactly one frame, so GetMouseButtonDown is true once;
		// the second frame runs with it released.
		case "click": Input.mousePosition = Find(w[1]).transform.position; Input.mouseDown = true; Engine.Frame(step); Input.mouseDown = false; Engine.Frame(step); break;
		// A key is down for one frame and up the next. Input lowers KeyCode names, so "key escape"
		// is what GetKeyDown(KeyCode.Escape) sees.
		case "key": Input.down.Add(w[1]); Engine.Frame(step); Input.down.Clear(); Input.up.Add(w[1]); Engine.Frame(step); Input.up.Clear(); break;
		// An axis keeps its value, and so steers every later frame, until it is set again. No
		// frame runs here.
		case "axis": Input.axes[w[1]] = F(w[2]); break;
		// For example, "wait 0.1" runs Math.Round(5) = 5 frames. "wait 0.01" gives 0.5, which
		// Math.Round takes to the even 0, so no frame runs.
		case "wait": for (int i = (int)Math.Round(F(w[1]) / step); i > 0; i--) Engine.Frame(step); break;
		// Only integer prefs can be set, the only kind this PlayerPrefs holds.
		case "pref": PlayerPrefs.SetInt(w[1], int.Parse(w[2])); break;
		// The word must name a RuntimePlatform member exactly, such as Android. Anything else
		// makes Enum.Parse throw ArgumentException, which Run reports as unreadable.
		case "platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), w[1]); break;
		// The frame after the move lets physics see any new overlap at the new place.
		case "move": Find(w[1]).transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4])); Engine.Frame(step); break;
		// Calls the method on every script of the object. A name that no script has is only
		// logged.
		case "send": Find(w[1]).SendMessage(w[2]); Engine.Frame(step); break;
		// Prints directly, because Snap tracks neither positions nor colours.
		case "show":
			var g = Find(w[1]);
			Console.WriteLine(g.name + (g.activeSelf ? " shown" : " hidden") + " at " + g.transform.position + " turned " + g.transform.eulerAngles
				+ (g.renderer ? " colours " + string.Join(" ", g.renderer.materials.Select(m => m.color)) : ""));
			break;
		case "load":
			int n = int.Parse(w[1]);
			// Only scenes 1 to 7 are accepted. Build makes 1 the menu, 2 the shop and every other
			// number a level.
			if (n < 1 || n > 7) throw new KeyNotFoundException("scene " + n);
			// LoadLevel only marks the level as pending. The frame below replaces the scene at its
			// end.
			Application.LoadLevel(n);
			Engine.Frame(step);
			break;
		// An unknown command word throws FormatException, which Run turns into "can't read".
		default: throw new FormatException();
		}
	}

	/// <summary>
	/// Invariant culture keeps "0.5" readable on machines whose locale uses a decimal comma.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>The object of that name, an active one first.</summary>
	public static GameObject Find(string name) {
		// OrderBy on !activeInHierarchy puts active objects (false) first, keeping creation order
		// among equals. No match throws KeyNotFoundException carrying the name, which Run prints
		// as "no name here".
		return GameObject.all.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault() ?? throw new KeyNotFoundException(name);
	}

	/// <summary>What the player sees: objects shown or hidden, texts, animations and sounds, the camera's target, the time scale.</summary>
	static Dictionary<object, string> Snap() {
		// The keys are the objects and components themselves, so Run matches entries across
		// snapshots by identity. "time" is the one string key.
		var s = new Dictionary<object, string> { { "time", "time scale " + Time.timeScale } };
		foreach (var g in GameObject.all) {
			// Uses activeSelf, so a child under a hidden parent still reads as shown.
			s[g] = g.name + (g.activeSelf ? " shown" : " hidden");
			var t = g.GetComponent<TextMesh>();
			if (t) s[t] = g.name + ": " + t.text;
			var a = g.GetComponent<Animation>();
			if (a && a.playing != null) s[a] = g.name + " plays " + a.playing;
			// Reported by play count, so each further Play changes this entry and prints once.
			if (g.audio && g.audio.plays > 0) s[g.audio] = g.name + " sound played " + g.audio.plays + "x";
			var f = g.GetComponent<CameraFollow>();
			if (f && f.target) s[f] = "camera on " + f.target.name;
		}
		return s;
	}

	/// <summary>
	/// Called by Engine.Frame with the level number after it emptied GameObject.all. The camera is
	/// made first and tagged, so Camera.main finds it and Run's first-object check sees a new
	/// object on every load.
	/// </summary>
	static void Build(int scene) {
		slot = 0;
		var cam = Obj("MainCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		if (scene == 1) Menu(cam);
		else if (scene == 2) Shop(cam);
		else Level(cam);
	}

	/// <summary>
	/// yes and no are children of the hidden exit dialog. Raycasts only see active colliders, so
	/// those buttons cannot be clicked until the dialog is shown.
	/// </summary>
	static void Menu(GameObject cam) {
		var m = cam.AddComponent<mainmenu>();
		m.play = Button("play");
		m.moreapps = Button("moreapps");
		m.fb = Button("feedback");
		m.dialogexit = Obj("dialogexit", null, false);
		m.yes = Button("yes", m.dialogexit);
		m.no = Button("no", m.dialogexit);
		Obj("excavator").AddComponent<rotationexcavator>();
	}

	static void Shop(GameObject cam) {
		var s = cam.AddComponent<excavatorselectionscript>();
		// left, right and select are kept in no field; they only give the shop colliders to click.
		Button("left");
		Button("right");
		Button("select");
		s.buy = Button("buy");
		s.cashdialog = Obj("cashdialog", null, false);
		s.Okbutton = Button("okbutton", s.cashdialog);
		s.price = Text("price");
		s.cash = Text("cash");
		s.red = Obj("red");
		s.yellow = Obj("yellow");
		s.yelowbusbar = Obj("yellowbar");
		s.whitebusbar = Obj("whitebar");
		s.mat1 = new Material();
		s.mat2 = new Material();
		// Forty-five materials, so index 44, which the tests check, exists.
		s.materials = Materials(45);
	}

	static void Level(GameObject cam) {
		// Starts disabled; OnlyTheChosenExcavatorStays expects it enabled after the level loads.
		cam.AddComponent<AudioListener>().enabled = false;
		var tc = cam.AddComponent<TimeController>();
		var gd = cam.AddComponent<GameDialogs>();
		var vc = cam.AddComponent<VehicleController>();
		var f = cam.AddComponent<CameraFollow>();
		tc.cam = cam.camera;
		// The pause dialog gets resume and menu; the other three get only the menu button that
		// Dialog always appends.
		gd.pausedDialog = Dialog("pausedialog", "resume");
		gd.timesUpDialog = Dialog("timesupdialog");
		gd.failedDialog = Dialog("faileddialog");
		gd.completeDialog = Dialog("completedialog");
		tc.timeTM = Text("timer");
		tc.buttonPaused = Button("pause");
		tc.MissionDialog = Obj("MissionDialog", null, false);
		tc.startMision = Button("startMision", tc.MissionDialog);
		tc.blasts = new[] { Obj("blast1", null, false), Obj("blast2", null, false) };
		tc.robers = new[] { Obj("robber1"), Obj("robber2") };
		tc.jailvan = Obj("jailvan", null, false);
		tc.bar = Obj("bar");
		tc.kidboy = Obj("kidboy");
		tc.soundaccident = Obj("soundaccident", null, false);
		tc.soundaccident.AddComponent<AudioSource>();
		tc.soundaccident.AddComponent<playsound>();
		tc.dish = Obj("dish");
		tc.dish.AddComponent<Animation>();
		tc.staticMan = Obj("staticMan");
		tc.staticMan.AddComponent<Animation>();
		tc.RigMan = Obj("RigMan", null, false);
		tc.boy1 = Obj("boy1", null, false);
		tc.girl1 = Obj("girl1", null, false);
		tc.redCar = Obj("redCar");
		tc.MurderCase = Obj("MurderCase", null, false);
		tc.gamecontrol = Obj("gamecontrol", null, false);
		tc.arrow = Obj("arrow", null, false);
		// Both triggers sit at z 10, hidden: parkingPoint in the excavator's lane at x 0,
		// destination in the dumper's at x 10. With unit boxes, a vehicle driving up z first
		// overlaps once it passes z 9.
		tc.parkingPoint = Trigger("parkingPoint", 0);
		tc.destination = Trigger("destination", 10);
		tc.diggerIcon = Button("digger", null, false);
		tc.diggerIcon.tag = "digger";
		tc.pizzaboy = Obj("pizzaboy", null, false);
		tc.controls = Obj("controls", null, false);

		// One object serves as TimeController's crane, VehicleController's excavator1 and, below,
		// the exc slot picked by the choice pref.
		var player = tc.mycrane = vc.excavator1 = Vehicle("excavator", 0);
		player.tag = "Player";
		// Disabled, so Physics.Enter skips it and Engine.Frame gives it Awake but not Start. Its
		// Start runs on the first frame after something enables it.
		player.AddComponent<Detection2>().enabled = false;
		player.AddComponent<Renderer>().materials = Materials(11);
		player.AddComponent<shift>().t = player;
		// The one clip whose length the Animation indexer can give here; any other name throws
		// KeyNotFoundException.
		player.AddComponent<Animation>().lengths["Take 001"] = 2;
		var em = player.AddComponent<excavatormovement>();
		var dumper = tc.dumper = vc.dumper = Vehicle("dumper", 10);
		// Kinematic, so Physics.Step leaves it in place until isKinematic is cleared.
		dumper.rigidbody.isKinematic = true;
		dumper.AddComponent<Detection2>();
		vc.excavator2 = Vehicle("excavator2", -10);
		vc.exc = new[] { vc.excavator2, vc.excavator2, vc.excavator2 };
		// All three slots start as the excavator2 decoy, then the player replaces slot choice (0
		// when unset). The pref must be 0, 1 or 2 for this index to exist.
		vc.exc[PlayerPrefs.GetInt("choice")] = player;

		em.hcamera = cam.camera;
		em.dumperArrow = Obj("dumperArrow", null, false);
		em.excavatorinsand = Obj("excavatorinsand", player, false);
		em.sandindumper = Obj("sand", dumper, false);
		em.excavatorbody = Obj("body", player);
		em.joystick = Button("joystick", tc.controls);
		em.joystick.AddComponent<SpriteRenderer>();
		em.joyForward = new Sprite();
		em.joyReverse = new Sprite();
		em.fillAgainTextMesh = Obj("fillagain", null, false);

		f.target = f.player = player.transform;
		f.missionScene = tc.MurderCase.transform;
		f.digger = em.excavatorbody.transform;
		f.dumper = dumper.transform;
		f.offset = new Vector3(0, 5, -10);

		// Ground at x 20, 4 by 1 by 4. The log above it at y 3 (size 1) overlaps it only when
		// their y values are less than 1 apart.
		var ground = At(Obj("ground"), 20, 0);
		ground.tag = "ground";
		ground.AddComponent<Collider>().size = new Vector3(4, 1, 4);
		var log = At(Obj("log"), 20, 3);
		log.AddComponent<Collider>();
		log.AddComponent<Rigidbody>();
		log.AddComponent<woodcol>();
		// The enemy starts at x 30 with its target 3 units on at x 33.
		At(Obj("enemy"), 30, 0).AddComponent<enem>().Target = At(Obj("target"), 33, 0).transform;
		var water = Button("water").AddComponent<showwaterfall>();
		// The script is given its own button object as water.
		water.water = water.gameObject;
		water.waterfall = Obj("waterfall", null, false);
	}

	/// <summary>
	/// The constructor adds the object to GameObject.all. An inactive object stays listed but drops
	/// out of updates, raycasts and physics.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true) {
		var g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		g.SetActive(active);
		return g;
	}

	static GameObject At(GameObject g, float x, float y, float z = 0) {
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	/// <summary>Something the player clicks: a collider in a place of its own, above the world.</summary>
	static GameObject Button(string name, GameObject parent = null, bool active = true) {
		// Buttons sit at y 50, clear of the level near y 0, and 2 apart in x. For example, slot 0
		// is at x 0 and slot 1 at x 2, while a unit box reaches only 0.5 each side, so a click
		// hits one button.
		var g = At(Obj(name, parent, active), slot++ * 2, 50);
		g.AddComponent<Collider>();
		return g;
	}

	static GameObject Dialog(string name, params string[] buttons) {
		var d = Obj(name, null, false);
		// The listed buttons come first, then a menu button in every dialog.
		foreach (var b in buttons.Append("menu")) Button(b, d);
		return d;
	}

	static TextMesh Text(string name) { return Obj(name).AddComponent<TextMesh>(); }

	static Material[] Materials(int n) { return Enumerable.Range(0, n).Select(i => new Material()).ToArray(); }

	static GameObject Trigger(string name, float x) {
		var g = At(Obj(name, null, false), x, 0, 10);
		g.AddComponent<Collider>().isTrigger = true;
		return g;
	}

	/// <summary>A vehicle on the ground at x: a body, a wheel, and its drive and steering off until the game hands it control.</summary>
	static GameObject Vehicle(string name, float x) {
		var g = At(Obj(name), x, 0);
		g.AddComponent<Collider>();
		g.AddComponent<Rigidbody>();
		g.AddComponent<CarController>().enabled = false;
		g.AddComponent<Rotation>().enabled = false;
		// The wheel is a child named after the vehicle plus "tyre", carrying tyrerotate.
		Obj(name + "tyre", g).AddComponent<tyrerotate>();
		return g;
	}
}
