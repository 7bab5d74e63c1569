using UnityEngine;

public class rayball : MonoBehaviour {

    // Use this for initialization
    public bool secondlife;

    void Start () {
        // Every fresh start begins without a second life.
        secondlife = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
