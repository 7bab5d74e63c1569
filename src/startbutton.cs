/*
 * Button handlers that load a scene, open a web page or quit, showing an ad after several scene
 * loads.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class startbutton : MonoBehaviour 
{
	// Use this for initialization
	void Awake()
    {
		Advertisement.Initialize ("YOUR_GAME_ID", false);
	}
	void Start()
    {
		
	}
	
	// Update is called once per frame
	void Update()
    {
		
	
	}
	static int adnumber;
	public void LoadScene(int Level)
    {
		Application.LoadLevel (Level);
		adnumber++;
		// The static count survives scene loads, so an ad shows from the fifth load on once one is
		// ready, and then the count resets.
		if (Advertisement.IsReady() && adnumber > 4) 
		{
			Advertisement.Show ();
			adnumber = 0;
		}

	}
	public void OnLikeButtonClick()
    {
		Application.OpenURL ("https://www.facebook.com/alteno/ ");
	}

	public void OnExitButtonClick()
    {
		Application.Quit ();
	}


}
