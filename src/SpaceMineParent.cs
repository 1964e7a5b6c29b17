/*
 * Keeps child objects inactive from Start until Visible runs, then enables them together with a
 * rotation script; NotVisible turns both off again. The handlers match the message names
 * SpriteVisibilityToggle sends.
 */
using UnityEngine;

public class SpaceMineParent : MonoBehaviour 
{
	public Rotate o_rotateScript;
	public GameObject[] go_children;

	void Start()
	{
		for (int i = 0; i < go_children.Length; i ++)
		{
			go_children[i].SetActive(false);
		}
	}

	void Visible()
	{
		o_rotateScript.enabled = true;

		for (int i = 0; i < go_children.Length; i ++)
		{
			// Children that have been destroyed are skipped.
			if (go_children[i] != null)
				go_children[i].SetActive(true);
		}
	}

    private void NotVisible()
    {
        o_rotateScript.enabled = false;

        for (int i = 0; i < go_children.Length; i++)
        {
            if (go_children[i] != null)
                go_children[i].SetActive(false);
        }
    }
}
