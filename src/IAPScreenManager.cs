/*
 * onGetCash swaps the coin offers for cash offers; onBACK swaps back and returns true, or, with
 * coins showing, tweens its panel to position 1 and returns false.
 */
using UnityEngine;

public class IAPScreenManager : MonoBehaviour
{
	public GameObject coinOffers;
	public GameObject cashOffers;

	public bool onBACK ()
	{
		if (cashOffers.activeSelf) {
			cashOffers.SetActive (false);
			coinOffers.SetActive (true);
			return true;
		}
		GetComponent<AnimateTweenUsingPositionArray> ().MoveToPostion (1);
		return false;
	}

	public void onGetCash ()
	{
		coinOffers.SetActive (false);
		cashOffers.SetActive (true);
		FindObjectOfType<MainMenu> ().SetIgnoreInput (false);
	}
}
