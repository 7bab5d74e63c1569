using UnityEngine;

public class obstacle : MonoBehaviour
{
	float speed;
	public GameObject rayball;
	// Use this for initialization
	void Start()
    {
		speed = -0.4f;
	}
	
	// Update is called once per frame
	void Update()
    {
		// Fixed step per frame, so scroll speed depends on frame rate.
		transform.Translate (speed, 0f, 0f);
	

    }
	

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player") {

			other.gameObject.SetActive (false);
		} 
		else 
		{
			// Any non-player trigger removes this obstacle.
			Destroy (gameObject);

		}
	}
}
