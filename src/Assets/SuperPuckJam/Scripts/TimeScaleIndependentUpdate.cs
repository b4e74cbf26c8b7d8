/*
 * Measures frame time from realtimeSinceStartup, so deltaTime and
 * TimeScaleIndependentWaitForSeconds keep working when Time.timeScale is 0. Update must run each
 * frame for deltaTime to stay current.
 */
using UnityEngine;
using System.Collections;

// Real time for what runs while the game is paused (Time.timeScale 0)
public class TimeScaleIndependentUpdate : MonoBehaviour
{
	public float deltaTime;
	private float previousTime;

	void Awake()
	{
		previousTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		deltaTime = Time.realtimeSinceStartup - previousTime;
		previousTime = Time.realtimeSinceStartup;
	}

	public IEnumerator TimeScaleIndependentWaitForSeconds(float seconds)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + seconds)
		{
			yield return null;
		}
	}
}
