/*
 * On click, sends the message named by msg to myCarParent.
 */
using UnityEngine;

[System.Serializable]
public class SprayColor : MonoBehaviour {
	public GameObject myCarParent;
	public string msg;
	
	public void Start () {
	}
	
	public void OnClick () {
		myCarParent.SendMessage(msg);
	}
}
