using UnityEngine;

/// <summary>
/// Removes this object at start depending on Global.en_publisher; KeepOnThisPlatform never removes
/// it.
/// </summary>
public class PublisherDependentDestroy : MonoBehaviour {

	//fields
	public PublisherType en_publisher;
	public DestroyMode en_mode;

	//events
	private void Start () {

		if(en_mode == DestroyMode.DestroyOnThisPlatform) {	//delete in specific case
			if(Global.en_publisher == en_publisher) {
				Destroy(gameObject);
			}
		}

		else {									//delete in all other cases
			if(en_mode == DestroyMode.KeepOnlyOnThisPlatform && Global.en_publisher != en_publisher) {
				Destroy(gameObject);
			}
		}
	}
}
