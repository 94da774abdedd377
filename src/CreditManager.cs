using UnityEngine;

[System.Serializable]
public class CreditManager : MonoBehaviour {
	public UILabel CreditsLabel;
	
	public virtual void Start () {
		UpdateCredits();
	}
	
	/// <summary>
	/// Shows the saved credits, so a purchase saves its new total before calling this.
	/// </summary>
	public virtual void UpdateCredits () {
		CreditsLabel.text = PlayerPrefs.GetInt("Credits").ToString();
	}
}
