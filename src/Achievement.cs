/*
 * Base achievement asset with platform ids and a session flag, whose checks both return false.
 */
using UnityEngine;

public class Achievement : ScriptableObject
{
	public string AndroidId;
    
    public string iOSId;

    [HideInInspector]
	public bool IsAchieve;

	public virtual bool Check() 
	{
		return false;
	}

	public virtual bool Check(int number)
	{
		return false;
	}
}
