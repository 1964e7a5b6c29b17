/*
 * Spawns at most one rocket at a time. CreateRocket instantiates the prefab for
 * Global.i_currShipType at this object's position and refreshes the health picture. Further calls
 * do nothing until RocketDeactivated clears the held reference.
 */
using UnityEngine;

public class LaunchStation : MonoBehaviour {
	internal static LaunchStation Instance;
	private Transform tr_this;
	private GameObject go_currentRocket;
	private int i_currRocketType;
	
	public int CurrentRocketType {
		get {return i_currRocketType;}
		set {i_currRocketType = value;}
	}

	private void Awake() {
		Instance = this;
		tr_this = transform;
	}
	
	public void CreateRocket() {
		if(go_currentRocket != null) {
			return;
		}
		go_currentRocket = Instantiate(GlobalParamsHolder.Instance.go_rocketPrefabs[Global.i_currShipType]);
		go_currentRocket.transform.localPosition = tr_this.position;
		GameMenu.Instance.SetRocketHealthPic();
	}
	
	public void RocketDeactivated() {
		go_currentRocket = null;
	}
}
