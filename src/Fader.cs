using UnityEngine;

[System.Serializable]
public class Fader : MonoBehaviour {
	// 0 is clear, 1 is black; a renderer draws the screen's cover with this alpha.
	public float Alpha;
	// Alpha per second, so a fade takes half a second.
	public float FadeSpeed = 2.0f;
	private float target;
	
	public virtual void fadeOut () {
		target = 1;
	}
	
	public virtual void fadeIn () {
		target = 0;
	}
	
	public virtual void LateUpdate () {
		Alpha = Mathf.MoveTowards(Alpha, target, FadeSpeed * Time.deltaTime);
	}
}
