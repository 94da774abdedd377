using System.Collections;
using UnityEngine;

/*
  This camera smoothes out rotation around the y-axis and height.
 
  There are many different ways to smooth the rotation but doing it this way gives you a lot of control over how the camera behaves.
 
  For every of those smoothed values we calculate the wanted value and the current value.
  Then we smooth it using the Lerp function.
  Then we apply the smoothed values to the transform's position.
*/

// Place the script in the Camera-Control group in the component menu
[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class Camera_smoothfollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public bool boost;
	public bool boostBack;
	private float yVelocity = 0.5f;
	private float ActualDistance = 7.0f;
	public AudioClip boostClip;

	public virtual void Start()
	{
		// An object tagged Player must exist at Start, or reading its transform throws.
		target = GameObject.FindWithTag("Player").transform;
	}

	public virtual void LateUpdate()
	{
		if (!target)
			return;

		// Calculate the current rotation angles
		var wantedRotationAngle = target.eulerAngles.y;
		var wantedHeight = target.position.y + height;
		var currentRotationAngle = transform.eulerAngles.y;
		var currentHeight = transform.position.y;

		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// The offset uses the damped angle rather than the target's, so the camera swings behind
		// the car gradually.
		transform.position -= currentRotation * Vector3.forward * distance;
		// Height is set after the offset, so only x and z follow the target at once.
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

		// Always look at the target
		transform.LookAt(target);
		if (boost == true)
		{
			// This moves 2% of the way to 10 each frame, so from 6 it reaches 6.08 after one
			// frame.
			distance = Mathf.Lerp(distance, 10, 0.02f);
		}
		if (boostBack == true)
		{
			// This eases back toward 6, not toward the default of 10.
			distance = Mathf.Lerp(distance, 6, 0.02f);
		}
	}

	/// <summary>
	/// The camera widens for two seconds, then eases back for two, and both flags end false.
	/// </summary>
	public virtual IEnumerator BoostingEffect()
	{
		boost = true;
		audio.PlayOneShot(boostClip);
		yield return new WaitForSeconds(2);
		boostBack = true;
		boost = false;
		yield return new WaitForSeconds(2);
		boostBack = false;
	}
}
