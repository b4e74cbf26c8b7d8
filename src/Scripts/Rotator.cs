/*
 * Spins its transform about the z axis at a fixed speed, starting from an initial angle.
 */
using UnityEngine;

public class Rotator : MonoBehaviour 
{  
	public Transform myTransform;
	
	public float rotationSpeed;
	public float rotationOffset;
	
	private float currentRotation;
	
	// Use this for initialization
	void Start () 
	{
		currentRotation = rotationOffset;
		
		// Replaces any inspector value with the object's own transform.
		myTransform = transform;
	}
	
	void FixedUpdate () 
	{ 
		// rotationSpeed is in degrees per second: 90 gives a quarter turn each second.
		currentRotation += rotationSpeed * Time.fixedDeltaTime;
		
		myTransform.localRotation = Quaternion.Euler(0, 0, currentRotation);
	}
}
