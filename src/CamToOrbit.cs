/*
 * Plays the CamToCar animation, waits its full length, then activates OrbitCam and deactivates its
 * own object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CamToOrbit : MonoBehaviour
{
	public GameObject OrbitCam;
	public virtual void  Start (){}
	public virtual IEnumerator  MoveToCam (){animation.Play("CamToCar");yield return new WaitForSeconds(animation["CamToCar"].length);OrbitCam.SetActive(true);gameObject.SetActive(false);}
}
