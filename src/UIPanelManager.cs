using UnityEngine;

/// <summary>
/// Shows one panel of go_panels at a time; GameMenu indexes its screens by MainMenuState and its
/// overlays by OverlayState.
/// </summary>
public class UIPanelManager : MonoBehaviour
{
	public GameObject[] go_panels;

	/// <summary>
	/// The others are hidden first, so the shown panel's OnEnable runs last.
	/// </summary>
	public void BringInImmediate(int ai_index)
	{
		for (int i = 0; i < go_panels.Length; i++)
		{
			if (i != ai_index)
				go_panels[i].SetActive(false);
		}
		if (ai_index >= 0 && ai_index < go_panels.Length)
			go_panels[ai_index].SetActive(true);
	}

	public void DismissImmediate()
	{
		for (int i = 0; i < go_panels.Length; i++)
		{
			go_panels[i].SetActive(false);
		}
	}
}
