// Stand-in for the NGUI interface kit: the widgets that the scripts set and read, as components.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	float current;

	/// <summary>Kept within 0..1, as a slider's is.</summary>
	public float value
	{
		get => current;
		set => current = Mathf.Clamp01(value);
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
