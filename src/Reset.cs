/*
 * Deletes every value stored through PlayerPrefs as soon as its object starts.
 */
using UnityEngine;

public class Reset : MonoBehaviour {
	private void Start () {
		PlayerPrefs.DeleteAll();
	}
}
