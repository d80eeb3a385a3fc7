using UnityEngine;

public class ClipboardClass : MonoBehaviour
{
	// The system clipboard, where the You Win window's Facebook and Twitter buttons put the result text.
	public static string clipBoard
	{
		get { return GUIUtility.systemCopyBuffer; }
		set { GUIUtility.systemCopyBuffer = value; }
	}
}
