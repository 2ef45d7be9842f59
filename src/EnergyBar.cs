/*
 * Scales width by the energy fraction: 5 of 10 gives an x scale of 0.5.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public void updateBar (int energy)
	{
		transform.localScale = new Vector3 ((float)energy / EnergyManager.MAX_ENERGY, 1, 1);
	}
}
