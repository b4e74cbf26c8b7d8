/*
 * Restarts a particle system and, when the game's time scale is zero, steps it by hand from real
 * time for a given number of frames. This matters because particles otherwise advance in scaled
 * time and would freeze while paused.
 */
using UnityEngine;
using System.Collections;

public class ParticleSystemController : MonoBehaviour 
{
    double lastInterval;
	
	ParticleSystem pSystem;
	
	public void Awake()
	{
		pSystem = gameObject.GetComponent<ParticleSystem>();
	}

	public void Play(int frames)
	{ 
		StartCoroutine(PlaySub(frames));
	}
	
	IEnumerator PlaySub(int frames)
	{
		pSystem.Stop();

		// The stop-then-play sequence restarts the effect from the beginning, together with its
		// child systems.
		pSystem.Play(true);
		
		if(Time.timeScale == 0)
		{
		    // LevelBar.RaiseLevel asks for 250 frames, which is about four seconds at 60 fps.
		    for(int x=0; x<frames; )
		    {
				
				lastInterval = Time.realtimeSinceStartup;
		        yield return 0; // next frame
		        float deltaTime = (float)(Time.realtimeSinceStartup - lastInterval);
		        // The time scale is checked again each frame, so manual stepping stops once the
		        // game resumes, although the loop keeps counting frames. The Simulate arguments
		        // include child systems and continue from the current state instead of restarting.
		        if(Time.timeScale == 0)
		            pSystem.Simulate(deltaTime, true, false);	
		        x++;
		    }
		}
	}
	
}
