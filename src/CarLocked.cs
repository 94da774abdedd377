/*
 * Tracks whether one car has been bought, stored as a "Locked" or "Unlocked" PlayerPrefs string
 * under CarName, and shows the buy, select, paint and upgrade buttons to match. Awake loads that
 * state and the saved body color, BuyOrSelect spends the shared "Credits" value and refreshes the
 * CreditManager display, ChangeColor saves a random color index, and SelectCar records myCarIndex
 * as the chosen car. OnEnable re-applies the buttons from the in-memory locked flag whenever the
 * object is shown.
 */
using System;
using UnityEngine;

[Serializable]
public class CarLocked : MonoBehaviour
{
	public string CarName = "Xvenom";
	public int CarPrice;
	public bool locked;
	public bool show;
	public int TotalCredits;
	public GameObject creditManager;
	public GameObject BuyButton;
	public GameObject SelectButton;
	public UILabel PriceLabel;
	public int myCarIndex;
	public Material Body;
	public Color[] Colors;
	public int ColorIndex;
	public AudioClip PromptSound;
	public AudioClip BuySound;
	public GameObject[] UpgradeButtons;
	public GameObject SelectToggle;
	public GameObject PaintButton;

	public virtual void Awake()
	{
		creditManager = GameObject.Find("CreditManager");
		TotalCredits = PlayerPrefs.GetInt("Credits");
		// Xvenom is rewritten as Unlocked on every Awake, so it is never for sale.
		if (CarName == "Xvenom")
			PlayerPrefs.SetString(CarName, "Unlocked");

		// No saved entry means this car has not been seen before, so it is saved as Locked and
		// shown like an existing Locked car.
		if (string.IsNullOrEmpty(PlayerPrefs.GetString(CarName)))
		{
			PlayerPrefs.SetString(CarName, "Locked");
			locked = true;
			show = true;
			BuyButton.SetActive(true);
			PriceLabel.text = CarPrice.ToString();
		}
		else if (PlayerPrefs.GetString(CarName) == "Locked")
		{
			locked = true;
			show = true;
			BuyButton.SetActive(true);
			PriceLabel.text = CarPrice.ToString();
		}
		else if (PlayerPrefs.GetString(CarName) == "Unlocked")
		{
			locked = false;
			show = false;
			SelectButton.SetActive(true);
			PaintButton.SetActive(true);
			for (var i = 0; i < UpgradeButtons.Length; i++)
			{
				UpgradeButtons[i].SetActive(true);
			}
		}
		if (PlayerPrefs.HasKey(CarName + "_Color"))
		{
			ColorIndex = PlayerPrefs.GetInt(CarName + "_Color");
			Body.SetColor("_DiffuseColor", Colors[ColorIndex]);
		}
	}

	public virtual void BuyOrSelect()
	{
		// Spend from the saved credits, which another car or an upgrade may have spent since Awake.
		TotalCredits = PlayerPrefs.GetInt("Credits");
		// With 500 credits and a price of 300, 200 is saved; at a price of 600, or when the car is
		// already unlocked, only the prompt sound plays.
		if (TotalCredits >= CarPrice && locked)
		{
			PlayerPrefs.SetString(CarName, "Unlocked");
			var newTotal = TotalCredits - CarPrice;
			PlayerPrefs.SetInt("Credits", newTotal);
			locked = false;
			creditManager.GetComponent<CreditManager>().UpdateCredits();
			show = false;
			BuyButton.SetActive(false);
			SelectButton.SetActive(true);
			PaintButton.SetActive(true);
			audio.PlayOneShot(BuySound);
			for (var i = 0; i < UpgradeButtons.Length; i++)
			{
				UpgradeButtons[i].SetActive(true);
			}
		}
		else
			audio.PlayOneShot(PromptSound);
	}

	public virtual void ChangeColor()
	{
		// The int overload excludes the maximum, so the index runs from 0 to Length-1 and may
		// repeat the current color.
		var randomColor = UnityEngine.Random.Range(0, Colors.Length);
		Body.SetColor("_DiffuseColor", Colors[randomColor]);
		PlayerPrefs.SetInt(CarName + "_Color", randomColor);
	}

	public virtual void SelectCar()
	{
		PlayerPrefs.SetInt("SelectedIndex", myCarIndex);
		// The choice is saved for later sessions and also set on CarActivator's static field for
		// the current one.
		CarActivator.PlayerIndex = myCarIndex;
		if (PlayerPrefs.HasKey(CarName + "_Color"))
		{
			ColorIndex = PlayerPrefs.GetInt(CarName + "_Color");
			Body.SetColor("_DiffuseColor", Colors[ColorIndex]);
		}
		SelectToggle.SetActive(true);
	}

	public virtual void OnEnable()
	{
		if (locked)
		{
			BuyButton.SetActive(true);
			PriceLabel.text = CarPrice.ToString();
			SelectButton.SetActive(false);
		}
		else
		{
			// Only the car matching the saved SelectedIndex shows its toggle.
			if (PlayerPrefs.GetInt("SelectedIndex") == myCarIndex)
				SelectToggle.SetActive(true);
			else
				SelectToggle.SetActive(false);
			SelectButton.SetActive(true);
			PaintButton.SetActive(true);
			if (PlayerPrefs.HasKey(CarName + "_Color"))
			{
				ColorIndex = PlayerPrefs.GetInt(CarName + "_Color");
				Body.SetColor("_DiffuseColor", Colors[ColorIndex]);
			}
			for (var i = 0; i < UpgradeButtons.Length; i++)
			{
				UpgradeButtons[i].SetActive(true);
			}
		}
	}
}
