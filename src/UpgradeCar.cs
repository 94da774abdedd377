/*
 * Buys stepwise upgrades to one car's power, handling or brakes, saved in PlayerPrefs under keys
 * made of CarName plus a suffix. Start loads the saved stat, slider position and price, or saves
 * the inspector values as the first ones, and disables the button if the slider already sits at
 * 0.92 or above. UpgradeMyCar re-reads the saved credits and subtracts the price. It then raises
 * the stat, the slider and the price, saves them, and asks the CreditManager object to update. It
 * plays a sound for success or refusal.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeCar : MonoBehaviour {
	
	public bool isPower;
	public bool isHandling;
	public bool isbraking;
	public int TotalCredits;
	/// <summary>
	/// Found by name in Start, so an object named "CreditManager" must exist in the scene before
	/// any purchase.
	/// </summary>
	public GameObject creditManager;
	public int UpgradePrice;
	public UILabel Pricelabel;
	/// <summary>
	/// Every saved key starts with this name, e.g. "Xvenom_RPM" and "Xvenom_RPMPrice", so each car
	/// keeps its own levels and prices.
	/// </summary>
	public string CarName = "Xvenom";
	
	//Feature : Power
	//Buy Power Increase (+5rpm)/Hz
	public float DefaultRPM;
	
	//Feature : Handling
	//Buy Handling Increase (+5widthspeed)/KmH
	public float DefaultSpeed;
	
	//Feature : Brakes
	//Buy Brake Increase (+10 brakeposition)
	public float DefaultBrake;
	public UISlider mySlider;
	/// <summary>
	/// Checked by UpgradeMyCar to refuse purchases; set only in Start.
	/// </summary>
	public bool Maxed;
	public UIButton myButton;
	public float DefaultRPMSlider;
	public float DefaultSpeedSlider;
	public float DefaultBrakeSlider;
	public AudioClip BuySound;
	public AudioClip NA_Sound;
	
	// Use this for initialization
	public virtual void Start () {
		creditManager = GameObject.Find("CreditManager");
		TotalCredits = PlayerPrefs.GetInt("Credits");
		
		// The else-if chain acts on the first true flag only, in the order power, handling,
		// braking; with none set, nothing loads.
		if(isPower)
		{
			// A saved stat replaces the inspector values. Without one, the inspector values are
			// written out, so later reads find keys.
			if(PlayerPrefs.HasKey(CarName + "_RPM"))
			{
				DefaultRPM = PlayerPrefs.GetFloat(CarName + "_RPM");
				DefaultRPMSlider = PlayerPrefs.GetFloat(CarName + "_RPMSlider");
				
				mySlider.value = DefaultRPMSlider;
			} else {
				PlayerPrefs.SetFloat(CarName + "_RPM", DefaultRPM);
				PlayerPrefs.SetFloat(CarName + "_RPMSlider",DefaultRPMSlider);
				mySlider.value = DefaultRPMSlider;
			}
			
			// A slider loaded at 0.92 or above marks the feature maxed and greys out its buy
			// button.
			if(mySlider.value >= 0.92f){
				Maxed = true;
				myButton.isEnabled = false;
			}
			
			if(PlayerPrefs.HasKey(CarName + "_RPMPrice")){
				UpgradePrice = PlayerPrefs.GetInt(CarName + "_RPMPrice");
				Pricelabel.text = UpgradePrice.ToString();
			} else {
				// A first visit prices the upgrade at 250; each purchase adds 200, so prices run
				// 250, 450, 650.
				UpgradePrice = 250;
				Pricelabel.text = UpgradePrice.ToString();
				PlayerPrefs.SetInt(CarName + "_RPMPrice",UpgradePrice);
			}
			
		}else if(isHandling){

			// Same load-or-seed steps as power, under the "_Speed" keys.
			if(PlayerPrefs.HasKey(CarName + "_Speed")){
				DefaultSpeed = PlayerPrefs.GetFloat(CarName + "_Speed");
				DefaultSpeedSlider = PlayerPrefs.GetFloat(CarName + "_SpeedSlider");
				mySlider.value = DefaultSpeedSlider;
			} else {
				PlayerPrefs.SetFloat(CarName + "_Speed", DefaultSpeed);
				PlayerPrefs.SetFloat(CarName + "_SpeedSlider", DefaultSpeedSlider);
				mySlider.value = DefaultSpeedSlider;
			}
			
			if(mySlider.value >= 0.92f){
				Maxed = true;
				myButton.isEnabled = false;
			}
			
			if(PlayerPrefs.HasKey(CarName + "_SpeedPrice")){
				UpgradePrice = PlayerPrefs.GetInt(CarName +"_SpeedPrice");
				Pricelabel.text = UpgradePrice.ToString();
			} else {
				UpgradePrice = 250;
				Pricelabel.text = UpgradePrice.ToString();
				PlayerPrefs.SetInt(CarName + "_SpeedPrice",UpgradePrice);
			}
		}else if(isbraking){
			// Same steps again under the "_Brake" keys.
			if(PlayerPrefs.HasKey(CarName + "_Brake")){
				DefaultBrake = PlayerPrefs.GetFloat(CarName +"_Brake");
				DefaultBrakeSlider = PlayerPrefs.GetFloat(CarName + "_BrakeSlider");
				mySlider.value = DefaultBrakeSlider;
			} else {
				PlayerPrefs.SetFloat(CarName+"_Brake", DefaultBrake);
				PlayerPrefs.SetFloat(CarName+"_BrakeSlider", DefaultBrakeSlider);
				mySlider.value = DefaultBrakeSlider;
			}
			
			if(mySlider.value >= 0.92f){
				Maxed = true;
				myButton.isEnabled = false;
			}
			
			if(PlayerPrefs.HasKey(CarName + "_BrakePrice")){
				UpgradePrice = PlayerPrefs.GetInt(CarName + "_BrakePrice");
				Pricelabel.text = UpgradePrice.ToString();
			} else {
				UpgradePrice = 250;
				Pricelabel.text = UpgradePrice.ToString();
				PlayerPrefs.SetInt(CarName + "_BrakePrice",UpgradePrice);
			
			}
		}

	}
	
	public virtual void UpgradeMyCar(){
		
		// Spend from the saved credits, which another button or a car may have spent since Start.
		TotalCredits = PlayerPrefs.GetInt("Credits");
		
		if(isPower)
		{
			// Needs credits at least equal to the price: 300 credits at price 250 leaves 50, and
			// exactly 250 leaves 0.
			if(TotalCredits >= UpgradePrice && !Maxed)
			{
				int DiffCredits = TotalCredits - UpgradePrice;
				PlayerPrefs.SetInt("Credits", DiffCredits);
				TotalCredits = DiffCredits;
				creditManager.GetComponent<CreditManager>().UpdateCredits();
				
				// Power gains 5 per purchase, handling 5, brakes 10; each new value is saved at
				// once.
				DefaultRPM = DefaultRPM + 5;
				PlayerPrefs.SetFloat(CarName + "_RPM", DefaultRPM);
				
				// The slider moves 0.1 per purchase, so from 0.5 it takes five purchases to pass
				// the 0.92 mark.
				DefaultRPMSlider = DefaultRPMSlider + 0.1f;
				PlayerPrefs.SetFloat(CarName + "_RPMSlider", DefaultRPMSlider);
				mySlider.value = DefaultRPMSlider;
				
				UpgradePrice = UpgradePrice+200;
				PlayerPrefs.SetInt(CarName + "_RPMPrice", UpgradePrice);
				
				audio.PlayOneShot(BuySound);
				
			}else {
				// Plays when credits are short or the feature is maxed; nothing is saved or
				// changed.
				audio.PlayOneShot(NA_Sound);
			}
		}else if(isHandling){
			// Handling repeats the power purchase steps under its own keys.
			if(TotalCredits >= UpgradePrice && !Maxed)
			{
				int DiffCredits = TotalCredits - UpgradePrice;
				PlayerPrefs.SetInt("Credits", DiffCredits);
				TotalCredits = DiffCredits;
				creditManager.GetComponent<CreditManager>().UpdateCredits();
				
				DefaultSpeed = DefaultSpeed + 5;
				PlayerPrefs.SetFloat(CarName + "_Speed", DefaultSpeed);
				
				DefaultSpeedSlider = DefaultSpeedSlider + 0.1f;
				PlayerPrefs.SetFloat(CarName + "_SpeedSlider", DefaultSpeedSlider);
				mySlider.value = DefaultSpeedSlider;
				
				UpgradePrice = UpgradePrice+200;
				PlayerPrefs.SetInt(CarName + "_SpeedPrice", UpgradePrice);
				
				audio.PlayOneShot(BuySound);
				
			}else {
				audio.PlayOneShot(NA_Sound);
			}
		}else if(isbraking){
			// Brakes repeat the same steps, with a larger stat step.
			if(TotalCredits >= UpgradePrice && !Maxed)
			{
				int DiffCredits = TotalCredits - UpgradePrice;
				PlayerPrefs.SetInt("Credits", DiffCredits);
				TotalCredits = DiffCredits;
				creditManager.GetComponent<CreditManager>().UpdateCredits();
				
				DefaultBrake = DefaultBrake + 10;
				PlayerPrefs.SetFloat(CarName + "_Brake", DefaultBrake);
				
				DefaultBrakeSlider = DefaultBrakeSlider + 0.1f;
				PlayerPrefs.SetFloat(CarName + "_BrakeSlider", DefaultBrakeSlider);
				mySlider.value = DefaultBrakeSlider;
				
				UpgradePrice = UpgradePrice+200;
				PlayerPrefs.SetInt(CarName + "_BrakePrice", UpgradePrice);
				
				audio.PlayOneShot(BuySound);
				
			}else {
				audio.PlayOneShot(NA_Sound);
			}
		}

	}
}
