/*
 * Runs the main menu: it spawns the island prefab, shortens draw distance for two layers, and
 * loads the "game" scene with a saved "newgame" flag of 0 (continue) or 1 (new).
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManuManager : MonoBehaviour {
	

	public GameObject island;
	public GameObject loadingText;
	public string feedbacklink;
    

   

    // Use this for initialization
    void Awake () {
		Instantiate (island);
	}

	
	void Start() {
		SetCameraLayerCullDistances();

	}
	

	public void LoadGame(){
		PlayerPrefs.SetInt ("newgame", 0);
		PlayerPrefs.Save ();
		loadingText.SetActive (true);
		SceneManager.LoadScene ("game");
		
	}

	public void NewGame(){
		PlayerPrefs.SetInt ("newgame", 1);
		PlayerPrefs.Save ();
		loadingText.SetActive (true);
		SceneManager.LoadScene ("game");
	}
	void ClearSaves(){
	}
	public void FeedBack(){

        Application.OpenURL(feedbacklink);
	}
	


	private void SetCameraLayerCullDistances()
	{
		// A zero entry leaves that layer at the camera's far clip plane.
		float[] distances = new float[32];
		distances[8] = 250;
		distances[9] = 350;

		Camera.main.layerCullDistances = distances;
	}
}
