/*
 * Checks the garage, upgrade, mission, tilt, splash and camera scripts through the scene that
 * Scene.Build sets up, clicking the way Scene.Click does and reading PlayerPrefs, the widgets and
 * Engine.Log. The constructor wipes the saved values and rebuilds the scene, so each test starts
 * from a fresh save. Load rebuilds again with the saved values kept, standing in for the next run
 * of the game. Engine, PlayerPrefs, GameManager and CarActivator are static, so every check
 * depends on this reset.
 */
using UnityEngine;
using Xunit;

public class JobTests
{
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		// Load with no key clears and rebuilds, then runs five frames so every active script has
		// had Start.
		Load();
	}

	/// <summary>Starts the scene again, as a new run would, with the saved values kept.</summary>
	static void Load(string key = null, int value = 0)
	{
		// The value is saved before the scene is rebuilt, so the new scripts read it in their
		// Start.
		if (key != null)
			PlayerPrefs.SetInt(key, value);
		Engine.Clear();
		Scene.Build();
		Engine.Run(0.1f);
	}

	/// <summary>
	/// Find sees only active objects, so asking for a hidden one throws instead of returning null.
	/// </summary>
	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	static string Credits => Get<UILabel>("CreditManager").text;

	static bool Shown(string name) => GameObject.Find(name) != null;

	static Color BodyColor(string car) => Get<CarLocked>(car).Body.GetColor("_DiffuseColor");

	[Fact]
	public void CreditsShowTheSavedTotalAndEachPurchase()
	{
		// The first power upgrade costs 250, so 1000 drops to 750.
		Load("Credits", 1000);
		Assert.Equal("1000", Credits);
		Scene.Click("XvenomPower.UpgradeMyCar");
		Assert.Equal("750", Credits);
	}

	[Fact]
	public void GarageShowsEachCarsStateOnLoad()
	{
		// Nothing was saved before this load, so the Locked and Unlocked values come from the
		// garage's own first start.
		Assert.Equal("Locked", PlayerPrefs.GetString("Racer"));
		Assert.Equal("800", Get<UILabel>("RacerBuy").text);
		Assert.False(Shown("RacerSelect") || Shown("RacerPaint") || Shown("RacerPower") || Shown("RacerToggle"));
		Assert.Equal("Unlocked", PlayerPrefs.GetString("Xvenom"));
		Assert.True(Shown("XvenomSelect") && Shown("XvenomPaint") && Shown("XvenomPower") && Shown("XvenomBrakes"));
		Assert.True(Shown("XvenomToggle"));
		Assert.False(Shown("XvenomBuy"));

		// Saving colour index 2 and reloading paints Xvenom with Colors[2], the (1, 1, 0) entry.
		Load("Xvenom_Color", 2);
		Assert.Equal(Get<CarLocked>("Xvenom").Colors[2], BodyColor("Xvenom"));
	}

	[Fact]
	public void BuyingUnlocksTheCarAndSpendsItsPrice()
	{
		// The credits equal Racer's price of 800, so exactly 0 remain.
		Load("Credits", 800);
		Scene.Click("Racer.BuyOrSelect");
		Assert.Equal("Unlocked", PlayerPrefs.GetString("Racer"));
		Assert.Equal(0, PlayerPrefs.GetInt("Credits"));
		Assert.Equal("0", Credits);
		Assert.Contains("Racer: sound BuySound", Engine.Log);
		Assert.False(Shown("RacerBuy"));
		Assert.True(Shown("RacerSelect") && Shown("RacerPaint") && Shown("RacerPower") && Shown("RacerHandling"));
	}

	[Fact]
	public void BuyingWithTooFewCreditsChangesNothing()
	{
		// This is one credit short of the 800 price.
		Load("Credits", 799);
		Scene.Click("Racer.BuyOrSelect");
		Assert.Contains("Racer: sound PromptSound", Engine.Log);
		Assert.Equal("Locked", PlayerPrefs.GetString("Racer"));
		Assert.Equal(799, PlayerPrefs.GetInt("Credits"));
		Assert.True(Shown("RacerBuy"));
		Assert.False(Shown("RacerSelect"));
	}

	[Fact]
	public void CreditsSpentOnOneButtonAreNotSpentAgainOnAnother()
	{
		// 1300 = 250 (power) + 250 (handling) + 800 (Racer), so the brakes click finds 0 credits
		// and gets NA_Sound.
		Load("Credits", 1300);
		Scene.Click("XvenomPower.UpgradeMyCar");
		Scene.Click("XvenomHandling.UpgradeMyCar");
		Scene.Click("Racer.BuyOrSelect");
		Assert.Equal(0, PlayerPrefs.GetInt("Credits"));
		Assert.Equal("0", Credits);
		Scene.Click("XvenomBrakes.UpgradeMyCar");
		Assert.Contains("XvenomBrakes: sound NA_Sound", Engine.Log);
	}

	[Fact]
	public void SelectingACarCarriesItToTheRace()
	{
		// Racer is unlocked before the load, but its colour is saved after it, so the colour can
		// only come from SelectCar.
		PlayerPrefs.SetString("Racer", "Unlocked");
		Load();
		PlayerPrefs.SetInt("Racer_Color", 1);
		Scene.Click("Racer.SelectCar");
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedIndex"));
		Assert.Equal(1, CarActivator.PlayerIndex);
		Assert.Equal(Get<CarLocked>("Racer").Colors[1], BodyColor("Racer"));
		Assert.True(Shown("RacerToggle"));
	}

	[Fact]
	public void PaintIsSavedAndAppliedOnTheNextLoad()
	{
		// The chosen colour index is not fixed, so the test reads back whichever index was saved.
		Scene.Click("XvenomPaint.OnClick");
		var colors = Get<CarLocked>("Xvenom").Colors;
		Assert.True(PlayerPrefs.HasKey("Xvenom_Color"));
		var saved = colors[PlayerPrefs.GetInt("Xvenom_Color")];
		Assert.Equal(saved, BodyColor("Xvenom"));
		Load();
		Assert.Equal(saved, BodyColor("Xvenom"));
	}

	[Fact]
	public void UpgradesRaiseStatsAndPriceAndAreReadBack()
	{
		// Power costs 250 and then 450, handling and brakes 250 each, leaving 300. Two power steps
		// take RPM from 100 to 110 and the slider from 0.5 to 0.7.
		Load("Credits", 1500);
		Scene.Click("XvenomPower.UpgradeMyCar");
		Scene.Click("XvenomPower.UpgradeMyCar");
		Scene.Click("XvenomHandling.UpgradeMyCar");
		Scene.Click("XvenomBrakes.UpgradeMyCar");
		Assert.Equal(1500 - 250 - 450 - 250 - 250, PlayerPrefs.GetInt("Credits"));
		Assert.Equal(110, PlayerPrefs.GetFloat("Xvenom_RPM"));
		Assert.Equal(125, PlayerPrefs.GetFloat("Xvenom_Speed"));
		Assert.Equal(60, PlayerPrefs.GetFloat("Xvenom_Brake"));
		Assert.Equal(0.7f, Get<UISlider>("XvenomPower").value, 4);
		Assert.Equal(650, PlayerPrefs.GetInt("Xvenom_RPMPrice"));
		Assert.Equal(450, PlayerPrefs.GetInt("Xvenom_BrakePrice"));

		// After a rebuild, the upgrade script reads the saved RPM, slider and price back into its
		// fields and label.
		Load();
		var power = Get<UpgradeCar>("XvenomPower");
		Assert.Equal(110, power.DefaultRPM);
		Assert.Equal(0.7f, power.mySlider.value, 4);
		Assert.Equal("650", power.Pricelabel.text);
	}

	[Fact]
	public void UpgradesRefuseTooFewCreditsAndAMaxedSlider()
	{
		// 249 is one credit short of the first 250 upgrade.
		Load("Credits", 249);
		Scene.Click("XvenomPower.UpgradeMyCar");
		Assert.Contains("XvenomPower: sound NA_Sound", Engine.Log);
		Assert.Equal(249, PlayerPrefs.GetInt("Credits"));
		Assert.Equal(100, PlayerPrefs.GetFloat("Xvenom_RPM"));

		// With the brake slider saved at 0.92, its button starts disabled. Scene.Click refuses the
		// click, and calling UpgradeMyCar directly shows the script itself also refuses and spends
		// nothing.
		PlayerPrefs.SetFloat("Xvenom_BrakeSlider", 0.92f);
		Load("Credits", 1000);
		var brakes = Get<UpgradeCar>("XvenomBrakes");
		Assert.False(brakes.myButton.isEnabled);
		Assert.True(Get<UIButton>("XvenomPower").isEnabled);
		Scene.Click("XvenomBrakes.UpgradeMyCar");
		Assert.Contains("XvenomBrakes.UpgradeMyCar: no button to click", Engine.Log);
		brakes.UpgradeMyCar();
		Assert.Contains("XvenomBrakes: sound NA_Sound", Engine.Log);
		Assert.Equal(1000, PlayerPrefs.GetInt("Credits"));
	}

	[Fact]
	public void TiltButtonsMoveTheSliderByATenth()
	{
		// The slider goes 0.5, then 0.4, then back to 0.5, then 0.6.
		Scene.Click("TiltDown.OnClick");
		Assert.Equal(0.4f, Get<UISlider>("Tilt").value, 4);
		Scene.Click("TiltUp.OnClick");
		Scene.Click("TiltUp.OnClick");
		Assert.Equal(0.6f, Get<UISlider>("Tilt").value, 4);
	}

	[Fact]
	public void MissionsUpToTheCurrentOneAreAvailable()
	{
		// CurrentMission 1 opens missions 0 and 1. Mission2's prize is 500 × 2 = 1000, and
		// Mission3 stays locked.
		Load("CurrentMission", 1);
		var mission2 = Get<myMission>("Mission2");
		Assert.True(Get<UIButton>("Mission1").isEnabled && mission2.GetComponent<UIButton>().isEnabled);
		Assert.Equal("Race Available", mission2.ButtonText.text);
		Assert.Equal("1000", mission2.PrizeLabel.text);
		Assert.False(Get<UIButton>("Mission3").isEnabled);
		Assert.Equal("Locked", Get<myMission>("Mission3").ButtonText.text);
		Assert.Equal(new[] { "Mission2: animation CheckmarkLoop" }, Engine.Log);
		Assert.Equal(0.2f, mission2.animation["CheckmarkLoop"].speed);
		Assert.Equal(1, Get<myMission>("Mission1").animation["CheckmarkLoop"].speed);
	}

	[Fact]
	public void AnAvailableMissionStartsTheRaceAndALockedOneDoesNot()
	{
		// SelectedIndex 1 becomes the player car. Mission2's enemy is 1 − 1 % 2 = 0.
		PlayerPrefs.SetInt("SelectedIndex", 1);
		Load("CurrentMission", 1);
		Scene.Click("Mission3.OnClick");
		Assert.False(Shown("Loading"));
		Assert.DoesNotContain("LoadLevel Track1", Engine.Log);

		Scene.Click("Mission2.OnClick");
		Assert.Equal(("Mission", 1, "Mission2"), (GameManager.GameType, GameManager.MissionIndex, GameManager.MissionName));
		Assert.Equal(1000, PlayerPrefs.GetInt("CurrentMoney"));
		Assert.Equal((0, 1), (CarActivator.EnemyIndex, CarActivator.PlayerIndex));
		Assert.True(Shown("Loading"));
		Assert.Contains("LoadLevel Track1", Engine.Log);
	}

	[Fact]
	public void SplashSwapsItsImagesBetweenFadesThenLoadsTheLevel()
	{
		// Times add to the 0.1 s that Load ran: clear at 3.9 s, black at 5.9, clear with the
		// images swapped at 6.9, black at 9.9, and the level loads by 10.1.
		var fader = Get<Fader>("Splash");
		Engine.Run(3.8f);
		Assert.Equal(0, fader.Alpha);
		Engine.Run(2);
		Assert.Equal(1, fader.Alpha);
		Assert.True(Shown("Background") && !Shown("Background2"));
		Engine.Run(1);
		Assert.Equal(0, fader.Alpha);
		Assert.True(!Shown("Background") && Shown("Background2"));
		Engine.Run(3);
		Assert.Equal(1, fader.Alpha);
		Assert.DoesNotContain("LoadLevel MainMenu", Engine.Log);
		Engine.Run(0.2f);
		Assert.Contains("LoadLevel MainMenu", Engine.Log);
		Assert.DoesNotContain(Engine.Log, line => line.Contains("no receiver"));
	}

	[Fact]
	public void RaceCameraSettlesBehindAndAboveThePlayer()
	{
		// Turned to face −x, the player has the camera settle 6 units behind it at x 26, with yaw
		// 270.
		var player = GameObject.FindWithTag("Player").transform;
		player.eulerAngles = new Vector3(0, 270, 0);
		Engine.Run(10);
		var camera = Get<Camera_smoothfollow>("MainCamera").transform;
		Assert.Equal(26, camera.position.x, 1);
		Assert.Equal(5, camera.position.y, 1);
		Assert.Equal(30, camera.position.z, 1);
		Assert.Equal(270, camera.eulerAngles.y, 1);
		Assert.Equal(39.8f, camera.eulerAngles.x, 1);
	}

	[Fact]
	public void BoostWidensTheCameraThenEasesItBack()
	{
		// The boost widens distance to between 9 and 10 by 1.8 s. By 4 s both flags are off and
		// distance is back near 6.
		var follow = Get<Camera_smoothfollow>("MainCamera");
		Scene.Click("MainCamera.BoostingEffect");
		Assert.Contains("MainCamera: sound boostClip", Engine.Log);
		Engine.Run(1.8f);
		Assert.True(follow.boost && !follow.boostBack);
		Assert.InRange(follow.distance, 9, 10);
		Engine.Run(2);
		Assert.True(follow.boostBack && !follow.boost);
		Engine.Run(0.2f);
		Assert.False(follow.boost || follow.boostBack);
		Assert.InRange(follow.distance, 6, 6.6f);
	}

	[Fact]
	public void IntroCameraHandsOverToTheOrbitCameraAfterItsClip()
	{
		// Add the 0.1 s after the click: at 2.9 s the 3 s CamToCar clip is still running, and at
		// 3.1 s OrbitCam has taken over.
		Scene.Click("IntroCam.MoveToCam");
		Assert.Contains("IntroCam: animation CamToCar", Engine.Log);
		Engine.Run(2.8f);
		Assert.True(Shown("IntroCam") && !Shown("OrbitCam"));
		Engine.Run(0.2f);
		Assert.True(Shown("OrbitCam") && !Shown("IntroCam"));
	}
}
