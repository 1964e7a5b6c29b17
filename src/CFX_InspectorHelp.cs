using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class CFX_InspectorHelp : MonoBehaviour
{
	public bool Locked = false;
	public string Title;
	public string HelpText;
	public int MsgType = 0;

   [ContextMenu("Unlock editing")]
   void Unlock()
   {
	  Locked = false;
   }
}
