/*
 * Item i + 1 shows EQUIPPED if equipped, else BOUGHT or LOCKED; equipped wins over bought.
 */
using UnityEngine;

public class NewStoreScript : MonoBehaviour
{
	public TextMesh[] items;
	public GameObject inAppPanel;

	public void refreshItems ()
	{
		for (int itr = 0; itr < items.Length; itr++) {
			int item = itr + 1;
			items [itr].text = PreferenceManager.getItemEquipped () == item ? "EQUIPPED" : PreferenceManager.isItemBought (item) ? "BOUGHT" : "LOCKED";
		}
	}

	public void ShowInAppPanel (bool show)
	{
		inAppPanel.SetActive (show);
	}
}
