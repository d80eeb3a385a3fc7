// Stands in for the Unity engine's UnityScript.Lang: the script language's Array and built-in functions.
namespace UnityScript.Lang
{
	public class Array
	{
		System.Collections.ArrayList items = new System.Collections.ArrayList();

		public System.Array ToBuiltin(System.Type type) { return items.ToArray(type); }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value); }
	}
}
