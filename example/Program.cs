// Plays the host's part: builds the scene as the editor holds it, runs the stand-in engine's loop,
// delivers each argument `Object.Message` as a click on a button wired to that object, lets the
// splash and the cameras run to their end, and prints what the screen shows.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Five frames of 0.02 s, so every active script has had Awake, OnEnable and Start before the first
// click reads the widgets they set.
Scene.Build();
Engine.Run(0.1f);
// Arguments such as Racer.BuyOrSelect are clicked in the order given.
foreach (var command in args)
	Scene.Click(command);
// Twelve seconds is 600 frames, past the splash's level load, which the tests see about ten
// seconds in.
Engine.Run(12);
Scene.Show();

public static class Scene
{
	// Buttons that the editor wires to a method of another object, by the click that they deliver.
	static readonly Dictionary<string, GameObject> Wired = new Dictionary<string, GameObject>();

	/// <summary>
	/// Objects enter Engine.Objects in the order made here, which is the order Show prints and the
	/// order in which GameObject.Find picks its first match.
	/// </summary>
	public static void Build()
	{
		var credits = new GameObject("CreditManager");
		credits.AddComponent<CreditManager>().CreditsLabel = credits.AddComponent<UILabel>();
		// On a fresh save, the garage shows Xvenom (index 0, price 0) unlocked and Racer (index 1)
		// behind an 800 buy button.
		Car("Xvenom", 0, 0);
		Car("Racer", 1, 800);

		var tilt = new GameObject("Tilt").AddComponent<UISlider>();
		tilt.value = 0.5f;
		var down = new GameObject("TiltDown").AddComponent<TiltSlider>();
		down.mySlider = tilt;
		down.isDecrease = true;
		var up = new GameObject("TiltUp").AddComponent<TiltSlider>();
		up.mySlider = tilt;
		up.isIncrease = true;

		// One Loading object, hidden at first, is shared by all three missions.
		var loading = Inactive("Loading");
		for (var i = 0; i < 3; i++)
		{
			var go = new GameObject("Mission" + (i + 1));
			go.AddComponent<UIButton>();
			go.AddComponent<Animation>().AddClip(new AnimationClip { length = 1 }, "CheckmarkLoop");
			var mission = go.AddComponent<myMission>();
			mission.myMissionIndex = i;
			mission.MissionName = go.name;
			mission.MissionReward = 500 * (i + 1);
			// Rewards come out 500, 1000 and 1500. Enemy cars come out 1, 0 and 1; for Mission2, i
			// = 1 gives 1 − 1 = 0.
			mission.EnemyCarIndex = 1 - i % 2;
			mission.ButtonText = go.AddComponent<UILabel>();
			mission.PrizeLabel = go.AddComponent<UILabel>();
			mission.Loading = loading;
		}

		var splash = new GameObject("Splash");
		splash.AddComponent<Fader>();
		var show = splash.AddComponent<Splash>();
		show.background = new GameObject("Background");
		// Background starts shown and Background2 hidden, and the splash swaps them between fades.
		show.background2 = Inactive("Background2");
		show.LevelName = "MainMenu";

		var player = new GameObject("PlayerCar") { tag = "Player" };
		player.transform.position = new Vector3(20, 0, 30);
		player.transform.eulerAngles = new Vector3(0, 90, 0);
		var camera = new GameObject("MainCamera");
		camera.AddComponent<AudioSource>();
		var follow = camera.AddComponent<Camera_smoothfollow>();
		follow.distance = 6;
		follow.boostClip = new AudioClip { name = "boostClip" };

		var intro = new GameObject("IntroCam");
		intro.AddComponent<Animation>().AddClip(new AnimationClip { length = 3 }, "CamToCar");
		// OrbitCam starts hidden until the 3 s CamToCar clip has played after MoveToCam.
		intro.AddComponent<CamToOrbit>().OrbitCam = Inactive("OrbitCam");
	}

	/// <summary>
	/// Switched off before any Engine.Run, so scripts added afterwards get no Awake and stay
	/// invisible to Find until something calls SetActive(true).
	/// </summary>
	static GameObject Inactive(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static void Car(string name, int index, int price)
	{
		var go = new GameObject(name);
		go.AddComponent<AudioSource>();
		var car = go.AddComponent<CarLocked>();
		car.CarName = name;
		car.myCarIndex = index;
		car.CarPrice = price;
		car.Body = new Material { name = name + "Body" };
		car.Colors = new[] { new Color(1, 0, 0), new Color(0, 0, 1), new Color(1, 1, 0) };
		car.PromptSound = new AudioClip { name = "PromptSound" };
		car.BuySound = new AudioClip { name = "BuySound" };
		// Buy and select are registered under the click that goes to the car object, so Click
		// checks these buttons' visibility rather than the car's.
		car.BuyButton = Wired[name + ".BuyOrSelect"] = Inactive(name + "Buy");
		// The label sits on the buy button itself, so Show prints the price on that button's line.
		car.PriceLabel = car.BuyButton.AddComponent<UILabel>();
		car.SelectButton = Wired[name + ".SelectCar"] = Inactive(name + "Select");
		car.SelectToggle = Inactive(name + "Toggle");
		car.PaintButton = Inactive(name + "Paint");
		var spray = car.PaintButton.AddComponent<SprayColor>();
		spray.myCarParent = go;
		spray.msg = "ChangeColor";
		// ToArray runs the lazy Select at once, creating XvenomPower, XvenomHandling and
		// XvenomBrakes in that order.
		car.UpgradeButtons = new[] { "Power", "Handling", "Brakes" }.Select(feature => Upgrade(name, feature)).ToArray();
	}

	static GameObject Upgrade(string carName, string feature)
	{
		var go = Inactive(carName + feature);
		go.AddComponent<AudioSource>();
		var upgrade = go.AddComponent<UpgradeCar>();
		upgrade.CarName = carName;
		upgrade.isPower = feature == "Power";
		upgrade.isHandling = feature == "Handling";
		upgrade.isbraking = feature == "Brakes";
		upgrade.DefaultRPM = 100;
		upgrade.DefaultSpeed = 120;
		upgrade.DefaultBrake = 50;
		// This chained assignment gives all three slider defaults 0.5.
		upgrade.DefaultRPMSlider = upgrade.DefaultSpeedSlider = upgrade.DefaultBrakeSlider = 0.5f;
		upgrade.mySlider = go.AddComponent<UISlider>();
		upgrade.myButton = go.AddComponent<UIButton>();
		upgrade.Pricelabel = go.AddComponent<UILabel>();
		upgrade.BuySound = new AudioClip { name = "BuySound" };
		upgrade.NA_Sound = new AudioClip { name = "NA_Sound" };
		return go;
	}

	/// <summary>
	/// A click as NGUI delivers it: a hidden or disabled button takes none. A tenth of a second passes after it.
	/// </summary>
	public static void Click(string command)
	{
		var target = command.Split('.');
		var go = GameObject.Find(target[0]);
		// An unwired command uses its own target as the button: XvenomPower.UpgradeMyCar checks
		// XvenomPower, while Racer.BuyOrSelect checks RacerBuy.
		var button = Wired.GetValueOrDefault(command, go);
		// !go is tested first, so a hidden unwired target stops there before button, then null, is
		// read. An object with no UIButton counts as enabled.
		if (!go || !button.activeSelf || button.GetComponent<UIButton>() is { isEnabled: false })
			Engine.Print(command + ": no button to click");
		else
			go.SendMessage(target[1]);
		// The pause gives objects the click switched on their Start, and lets coroutines it began
		// move on before the next click.
		Engine.Run(0.1f);
	}

	public static void Show()
	{
		// Each line is an object's name followed by what Describe says of its components, as in
		// RacerBuy, "800".
		foreach (var go in Engine.Objects.Where(o => o.activeSelf))
			System.Console.WriteLine(string.Join(", ", go.GetComponents<Component>().Select(Describe).Prepend(go.name).Where(s => s != null)));
		System.Console.WriteLine($"GameManager: {GameManager.GameType} {GameManager.MissionIndex} {GameManager.MissionName}; CarActivator: player {CarActivator.PlayerIndex}, enemy {CarActivator.EnemyIndex}");
	}

	/// <summary>
	/// Components that match no case, such as Transform or AudioSource, give null and are dropped
	/// from the line.
	/// </summary>
	static string Describe(Component component) => component switch
	{
		UILabel label => $"\"{label.text}\"",
		UISlider slider => $"slider {slider.value:0.00}",
		UIButton button => button.isEnabled ? "enabled" : "disabled",
		CarLocked car => "colour " + car.Body.GetColor("_DiffuseColor"),
		Camera_smoothfollow follow => $"position {follow.transform.position}, distance {follow.distance:0.00}",
		Fader fader => $"fade {fader.Alpha:0.00}",
		_ => null
	};
}
