/*
 * Keeps the best score in PlayerPrefs under the key HS, raising and saving it whenever
 * ScoreManager.score exceeds it, and shows it in this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class highScore : MonoBehaviour {

    Text highScoreText;
    public static float highscore;
    
    void Awake()
    {
        highScoreText = GetComponent<Text>();
    }
    void Start()
    {
        
        // Defaults to 0 when no value is stored yet.
        highscore = PlayerPrefs.GetFloat("HS", 0);
    }
	// Update is called once per frame
	void Update () {
        if(ScoreManager.score > highscore)
        {

            highscore = ScoreManager.score;
            PlayerPrefs.SetFloat("HS", highscore);
            PlayerPrefs.Save();
            
        }
        highScoreText.text = "Top Score : " + highscore.ToString("f1");


    }
}
