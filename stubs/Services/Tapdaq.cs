// Stands in for the Tapdaq plugin's manager: a blank main-menu ad, loaded on the frame after it starts.
using UnityEngine;

public class TapdaqManager : MonoBehaviour
{
	public bool isAdAvailable = true;
	bool mainMenuAdLoaded;

	void Start()
	{
		Debug.Log("Tapdaq: request main menu ad");
		Engine.NextFrame(() => mainMenuAdLoaded = true);
	}

	public bool getIsMainMenuAdLoaded()
	{
		return mainMenuAdLoaded;
	}

	public void showMainMenu()
	{
		Debug.Log("Tapdaq: show main menu ad");
	}

	public void HideMainMenuAd()
	{
		Debug.Log("Tapdaq: hide main menu ad");
	}
}
