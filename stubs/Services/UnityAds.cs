// Stands in for the Unity Ads service: it initialises and serves nothing.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isSupported = true;

		public static void Initialize(string gameId)
		{
			Debug.Log("Unity Ads: initialize " + gameId);
		}
	}
}
