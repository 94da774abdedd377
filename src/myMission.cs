/*
 * Drives one mission button. On enable it reads saved progress from PlayerPrefs to lock or unlock
 * the button, shows the reward and plays the checkmark loop on the current mission. On click it
 * records the mission and car choices in static fields and loads the track scene.
 */
using UnityEngine;

[System.Serializable]
public class myMission : MonoBehaviour {
	public int myMissionIndex;
	public string MissionName;
	public int MissionReward;
	public UILabel PrizeLabel;
	public UILabel ButtonText;
	public int EnemyCarIndex;
	public bool isAvailable;
	private int CurrentMission;
	public string GameType = "Mission";
	public GameObject Loading;
	
	public void OnEnable (){
		if (PlayerPrefs.HasKey(MissionName) && PlayerPrefs.GetString(MissionName) == "Win")
			isAvailable = true;
		
		// A missing key is seeded with 0, so only missions with index 0 or lower are enabled at
		// first.
		if (PlayerPrefs.HasKey("CurrentMission"))
			CurrentMission = PlayerPrefs.GetInt("CurrentMission");
		else
			PlayerPrefs.SetInt("CurrentMission", CurrentMission);
		if (CurrentMission >= myMissionIndex){
			GetComponent<UIButton>().isEnabled = true;
			ButtonText.text = "Race Available";
		}
		else{
			GetComponent<UIButton>().isEnabled = false;
			ButtonText.text = "Locked";
		}
		PrizeLabel.text = MissionReward.ToString();	
		
		if (CurrentMission == myMissionIndex){
			animation["CheckmarkLoop"].speed = 0.2f;
			animation.Play("CheckmarkLoop");
		}
	}

	public void OnClick () {
		GameManager.GameType = GameType;
		GameManager.MissionIndex = myMissionIndex;
		GameManager.MissionName = MissionName;
		PlayerPrefs.SetInt("CurrentMoney", MissionReward);
		CarActivator.EnemyIndex = EnemyCarIndex;
		CarActivator.PlayerIndex = PlayerPrefs.GetInt("SelectedIndex");
		Loading.SetActive(true);
		Application.LoadLevel("Track1");
	}
}
