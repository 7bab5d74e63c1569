/*
 * Spawns obstacles at this object's x and a random height, starting after starttime seconds and
 * repeating every timeinbetween seconds.
 */
using UnityEngine;

public class otherinstantiator :MonoBehaviour

{
    public GameObject obstacle;
	public int starttime;
	public float timeinbetween;
	// Use this for initialization
	void Start()
    {
		// SpawnObject is found by its name string, so renaming it stops spawning.
		InvokeRepeating ("SpawnObject", starttime, timeinbetween);
	}
	
	void Update()
    {
        
	}
	void SpawnObject()
	{
		Vector3 spawnPosition = new Vector3 (transform.position.x, Random.Range (-4f, 2.6f), -0.2f);
		Instantiate (obstacle, spawnPosition, transform.rotation);
	}
}
