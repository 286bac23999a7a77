using UnityEngine;

[System.Serializable]
public class DropManager : MonoBehaviour {
	
	public UIAtlas guiAtlas;
	public string[] dropSprites;
	public GameObject parentPanelRef;
	public int waterDropRate = 20;
	public Camera guiCamera;
	
	UISprite dropSprite;
	UIAnchor anchor;
	Rect rect;
	float cx;
	float cy;
	Vector3 v;
	float width;
	float height;
	
	public void Start(){
		
		rect = guiCamera.pixelRect;
		
		cx = (rect.xMin + rect.xMax) * 0.5f;
		cy = (rect.yMin + rect.yMax) * 0.5f;
		
		
		v = new Vector3(cx, cy, 0);
		v.x = rect.xMin ;
		v.y = rect.yMin ;
		// spread the drop across the whole screen
		width = rect.width;
		height = rect.height;
		
	}
	
	public void AddDrops () {
	
		// Spawns waterDropRate drops per call; zero or less spawns none.
		for (int i = 0; i < waterDropRate; i++) {
		
			// start each drop from the screen corner
			v.x = rect.xMin;
			v.y = rect.yMin;
			// Add a drop to the current PixelView.
			v.x = v.x + Random.Range(0, 1.0f) * width;
			v.y = v.y + Random.Range(0, 1.0f) * height;
			// Round the position to get a pixel perfect drop
			v.x = Mathf.Round(v.x);
			v.y = Mathf.Round(v.y);
			v.x = v.x - 0.5f;
			v.y = v.y + 0.5f;
			
			// z of 1 places the drop one unit in front of guiCamera.
			v.z = 1.0f;
			v = guiCamera.ScreenToWorldPoint(v);
			
			GameObject Temp = PoolManager.Spawn("WaterDrop",v, Quaternion.identity);
			Temp.transform.parent = parentPanelRef.transform;
			
			Vector3 scale = Temp.transform.localScale;
			// Start at zero size so StartTween grows it to a random 10 to 39 units.
			scale.x = 0;
			scale.y = 0;
			Temp.transform.localScale = scale;
			Temp.SendMessage("StartTween",new Vector3(Random.Range(10, 40) ,Random.Range( 10, 40), 1),SendMessageOptions.DontRequireReceiver);
		}
	}
}
