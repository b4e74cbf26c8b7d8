using UnityEngine;

public class QuickDestroy : MonoBehaviour 
{
	public float timeToLive = 0.1f;
	
	// Use this for initialization
	void Start () 
	{
		// Removes the whole object timeToLive seconds after it starts, 0.1 s by default.
		Destroy(gameObject, timeToLive);
	}
}
