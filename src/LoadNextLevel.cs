using UnityEngine;

public class LoadNextLevel : MonoBehaviour {

    public Texture loading;

	// Use this for initialization
	void Start () {
        Resources.UnloadUnusedAssets();
	
	}
	
	// Update is called once per frame
	void Update () {
        Application.LoadLevel(NextLevelHolder.nextLevelname);
	}

    void OnGUI()
    {

        // Height is two-thirds of the texture, so StretchToFill squashes the image vertically.
        GUI.DrawTexture(new Rect(Screen.width / 2 - loading.width / 2, Screen.height / 2 - loading.height / 2, loading.width, (2 * loading.height) / 3), loading, ScaleMode.StretchToFill, true);
    }
}
