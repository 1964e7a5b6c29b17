using UnityEngine;

public class ParallaxLayer : MonoBehaviour {

	public float moveRate; //strength of the effect
	
	Transform tr_this;

	void Awake () {
		tr_this = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (Rocket.Instance == null) {
			return;
		}
		
		// Offset is the rocket's travel divided by moveRate; a rate of 4 moves the layer a quarter
		// as far, and zero divides by zero.
		tr_this.localPosition = (Rocket.Instance.RocketTransform.position - Global.v_levelOffset) / moveRate;
	}
}
