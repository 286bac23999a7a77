/*
 * Counts frames in Update; once more than updateInterval real seconds pass, sets fps to frames
 * over elapsed time and restarts, so 30 frames in 0.5 s gives 60. Real time ignores timeScale.
 */
using UnityEngine;

[System.Serializable]
public class FPS : MonoBehaviour {
	public GUIStyle goStyle;
	public float updateInterval = 0.5f;
	
	
	private float timeNow;
	private double lastInterval;
	private int frames;
	private float fps;
	float left ;
	float xC ;
	float yC ;
		
	// Use this for initialization
	public void Start () {
		left = Screen.width - 150;
		xC = Screen.width / 2 - 100;
		yC = Screen.height / 2 - 50;
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	public void Update () {
		++frames;
		timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval) {
			fps = (float)(frames / (timeNow - lastInterval));
			frames = 0;
			lastInterval = timeNow;
		}
	
	}
}
