/*
 * Spawns up to 2000 obstacle copies at this object's x and a random height, pausing a random
 * min-to-max seconds between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Instantiator : MonoBehaviour
{
    public GameObject obstacle;
	
	public int starttime;
   
	public float min;
	public float max;
	private void Start()
    {
		StartCoroutine (SpawnWaves ());
	}
	IEnumerator SpawnWaves()
	{
		for(int i = 0; i < 2000; i++)
		{
			Vector3 spawnPosition = new Vector3 (transform.position.x, Random.Range (-4f, 3f), -0.2f);
			Instantiate (obstacle, spawnPosition, transform.rotation);

			// Random.Range with floats can return both min and max.
			yield return new WaitForSeconds (Random.Range(min,max));
		}
	}
    void Update()
    {
        
	}
}
