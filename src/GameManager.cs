using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour {
	// Static, so the race setup chosen in the mission list survives the level load.
	public static string GameType;
	public static int MissionIndex;
	public static string MissionName;
}
