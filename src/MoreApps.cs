/*
 * Button handler that logs and opens the platform store page of the developer's apps.
 */
using UnityEngine;

public class MoreApps : MonoBehaviour {

	public void BtnMoreApps () 
	{
		print("more apps");
		Application.OpenURL("market://developer?id=Misaria+Games");
	}
}
