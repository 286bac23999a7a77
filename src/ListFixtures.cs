/*
 * Holds three public UILabel references for a single list entry.
 */
using UnityEngine;

public class ListFixtures : MonoBehaviour {
	
	public UILabel noLabel;
	public UILabel nameLabel;
	public UILabel scoreLabel;
	
	void Start () {
	
	}
	
	void Update () {
	}
}
