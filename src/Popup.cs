using UnityEngine;

// A helper on the "Helper" object; GUIClass only looks it up.
public class Popup : MonoBehaviour
{
}
