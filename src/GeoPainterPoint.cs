/*
 * Serializable data for one object with position, scale, normal and useNormal flag.
 */
using UnityEngine;

[System.Serializable]
public class GeoPainterPoint
{
	public GameObject go;
	public Vector3 pos;
	public Vector3 scale;
	public Vector3 normal;
	public bool useNormal;
}
