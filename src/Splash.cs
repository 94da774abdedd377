/*
 * Runs a timed splash sequence from Start: after four seconds the first background fades out and
 * is swapped for the second, which fades in, then fades out, before the scene named by LevelName
 * loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Splash : MonoBehaviour {
	public GameObject background;
	public GameObject background2;
	public string LevelName = string.Empty;
	
	public void Awake () {
	}
	
	public void Start () {
		StartCoroutine(Show());
	}
	
	public IEnumerator Show (){
		yield return new WaitForSeconds(4);
		gameObject.SendMessage("fadeOut");
		yield return new WaitForSeconds(2);
		background.SetActive(false);
		background2.SetActive(true);
		gameObject.SendMessage("fadeIn");
		yield return new WaitForSeconds(3);
		gameObject.SendMessage("fadeOut");
		yield return new WaitForSeconds(1);
		Application.LoadLevel(LevelName);
	}
}
