/*
 * Nudges the linked slider down or up by 0.1 on each click, depending on which flags are set.
 */
using UnityEngine;

[System.Serializable]
public class TiltSlider : MonoBehaviour {
	
	public UISlider mySlider;
	public bool isDecrease;
	public bool isIncrease;
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	public virtual void OnClick () {
	
		if(isDecrease){
			mySlider.value -= 0.1f;
		}
		
		if(isIncrease){
			mySlider.value += 0.1f;
		}
		
	}
}
