/*
 * Holds one serializable step: a type code, two integer values and a layer group number.
 */
using UnityEngine;

[System.Serializable]
public class ShuffleStep {
	public int shuffleType;
	public int valA;
	public int valB;	
	public int layerGroup;
	
	public ShuffleStep(int type, int a, int b)
	{
		shuffleType = type;
		// Uses the virtual setters, so a subclass override also runs during construction.
		SetValA(a);
		SetValB(b);
	}
	
	public virtual void SetValA(int a)
	{
		valA = a;
	}
	
	public virtual void SetValB(int b)
	{
		valB = b;
	}
}
