// Stands in for the GameAnalytics service: each design event is printed.
using UnityEngine;

public class GAManager
{
	public void LogDesignEvent(string eventName)
	{
		Debug.Log("GA: " + eventName);
	}
}
