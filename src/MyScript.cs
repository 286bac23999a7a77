/*
 * Each Space press turns on the first inactive object, in the order small waterfall, waterfall
 * start, waterfall tile, river.
 */
using UnityEngine;

[System.Serializable]
public class MyScript  : MonoBehaviour
{
	
	public GameObject SmallWaterFall;
	public GameObject WaterFallStart;
	public GameObject WaterFallTile;
	public GameObject River;
	
	public  void  Start (){}
	
	public  void  Update (){
		if (Input.GetKeyDown (KeyCode.Space))
		{
			// Only one object turns on per press, and presses do nothing once all four are active.
			if(SmallWaterFall.active == false)
			{
				SmallWaterFall.SetActive(true);
			}
			else if(WaterFallStart.active == false)
			{
				WaterFallStart.SetActive(true);
			}
			else if(WaterFallTile.active == false)
			{
				WaterFallTile.SetActive(true);
			}
			else if(River.active == false)
			{
				River.SetActive(true);
			}
			
		}
	}
}
