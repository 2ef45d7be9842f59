using UnityEngine;

// Without physics triggers, the enemy in range is the nearest active object tagged Enemy within range.
public class KillEnemyRange : MonoBehaviour
{
	public const int STRANGLED = 1;
	public float range = 1.5f;
	public GameObject EnemyInKillRange;

	void Update ()
	{
		EnemyInKillRange = null;
		float nearest = range;
		foreach (var enemy in GameObject.FindGameObjectsWithTag ("Enemy")) {
			float distance = (enemy.transform.position - transform.position).magnitude;
			if (distance <= nearest) {
				nearest = distance;
				EnemyInKillRange = enemy;
			}
		}
	}

	public void KillEnemy (int killType)
	{
		EnemyInKillRange.SetActive (false);
		EnemyInKillRange = null;
	}
}
