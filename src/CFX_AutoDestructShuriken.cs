/*
 * Every half second after enabling, checks whether the attached particle system and its children
 * still have live particles, and once none remain either deactivates the object or destroys it,
 * depending on OnlyDeactivate.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
	public bool OnlyDeactivate;

	void OnEnable() {
		StartCoroutine( "CheckIfAlive" );
	}

	IEnumerator CheckIfAlive () {
		while (true) {
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true))
			{
			    if(OnlyDeactivate) {
					this.gameObject.SetActive(false);
				    } else
				        GameObject.Destroy(this.gameObject);
				break;
		 }

		}

	    }

	}
