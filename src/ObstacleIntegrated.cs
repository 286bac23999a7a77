/*
 * Every frame, follows Global.isInvisibleOn: when it is on, the collider is off and the material
 * becomes half see-through with the alternate texture. When it is off, the collider, bumped shader
 * and original texture return.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleIntegrated  : MonoBehaviour 
{	
	private Collider other;
	private bool toggle;
	public Material material;
	public Texture texture;
	public Texture texureOriginal;
	public  void  Start ()
	{
		// Update relies on this cache, so the object must have a collider.
		other = gameObject.collider;
	}
	
	public  void  Update ()
	{
		if(Global.isInvisibleOn == true)
		{
			other.enabled = false;
			material.shader = Shader.Find("Transparent/VertexLit");
			material.mainTexture = texture;
			Color color = material.color;
			// Color alpha runs from 0 to 1: half see-through.
			color.a = 0.5f;
			material.color = color;
		}
		else
		{
			other.enabled = true;
			material.shader = Shader.Find("Mobile/Bumped Diffuse");
			material.mainTexture = texureOriginal;
		}
	}
	
	

}
