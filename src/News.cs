/*
 * Holds four label references; its Start and Update are empty.
 */
using UnityEngine;

[System.Serializable]
public class News  : MonoBehaviour
{
	public UILabel title;
	public UILabel desc;
	public UILabel URL;
	public UILabel URL_Caption;
	
	public  void  Start (){}
	
	public  void  Update (){}
}
