/*
 * Keeps a list of instantiated prefabs and hands out inactive ones for reuse. Callers activate
 * what they receive and deactivate it to return it. Initialize builds initialSize objects and
 * deactivates them all. It must run before any Get call, either from Awake or manually when
 * initOnAwake is off. When every object is in use, GetObject grows the pool if canGrow is set and
 * otherwise returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPooler : MonoBehaviour {
	
	public List<GameObject> objects;
	
	public int initialSize = 20;
	
	/// <summary>
	/// Mirrors objects.Count while the list is only filled by Initialize and GetObject.
	/// GetObjectRandom depends on this to keep its indices in range.
	/// </summary>
	public int size;
	
	public GameObject[] pooledObjects;
	public float[] objectProbability;
	
	private int randomInt;
	private float randomFloat;
	
	public bool canGrow = true;
	
	public bool initOnAwake = true;
	
	void Awake()
	{
		if(initOnAwake)
		{
			Initialize();
		}
	}
	
	public void Initialize()
	{
		objects = new List<GameObject>();
	
		for (int i = 0; i < initialSize; i++)
		{
			objects.Add(GenerateNew());
		}
		
		size  = initialSize;
		
		DisableAll();
	}
	
	public GameObject GetObject()
	{
		foreach(GameObject obj in objects)
		{
			if(!obj.activeInHierarchy)
			{
				return obj;
			}
		}
		
		if(canGrow)
		{
			size++;
			GameObject thing = GenerateNew();
			objects.Add(thing);
			
			return thing;
		}
		
		return null;
	}
	
	public GameObject GetObjectRandom()
	{
		for (int i = 0; i < 15; i++){
			// Tries up to 15 random slots, so free objects are handed out in a spread rather than
			// always from the front. It then falls back to a linear scan.
			randomInt = Random.Range(0, size);
			
			if(!objects[randomInt].activeInHierarchy)
			{
				return objects[randomInt];
			}
		}
		
		return GetObject();
	}
	
	public void DisableAll()
	{
		foreach(GameObject obj in objects)
		{
			obj.SetActive(false);
		}
	}
	
	private GameObject GenerateNew()
	{	
		// With a single prefab the probabilities are ignored.
		if(pooledObjects.Length == 1)
		{
			return (GameObject)Instantiate(pooledObjects[0]);
		}
		else
		{
			// Walks cumulative probabilities. With [0.5, 0.3, 0.2], a draw of 0.7 skips index 0,
			// leaving 0.2, which is under 0.3, so index 1 is chosen. If the probabilities sum to
			// less than the draw, no prefab is picked and null is returned.
			randomFloat = Random.Range(0.0f, 1.0f);
			for(int i = 0; i < pooledObjects.Length; i++)
			{
				if(randomFloat < objectProbability[i])
				{
					return (GameObject)Instantiate(pooledObjects[i]);
				}
				else
				{
					randomFloat -= objectProbability[i];
				}
			}
		}
		
		return null;
	}
}
