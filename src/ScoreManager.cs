/*
 * Displays the rayball's x position as progress, to one decimal place, in this object's Text, and
 * publishes it as the static score.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScoreManager : MonoBehaviour

{

    public static float score = 0;
    public GameObject rayball;

    Text text;//text for score.
	float previousscore;

    
    private void Awake()
    {
        
        text = GetComponent<Text>();
        score = 0;

    }

    // Update is called once per frame
    void Update()

    {
        
        // Once the ball is deactivated, score freezes at its last x.
        if (rayball.activeSelf)
        {
            
			score = rayball.transform.position.x;
        }
		text.text = "Progress : " + score.ToString("f1");


    }
}
