using UnityEngine;

[System.Serializable]
public class CarActivator : MonoBehaviour {
	// Static, so the cars chosen in the menu are still set when the race level loads.
	public static int PlayerIndex;
	public static int EnemyIndex;
}
