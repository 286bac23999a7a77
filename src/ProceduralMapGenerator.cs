/*
 * Builds a track by instantiating prefabs end to end, picking each from one of two prefab groups.
 * Awake collects path1 and path2 into paths. Start places path1's first prefab at the origin and
 * lays two more pieces. Each piece is placed at the previous piece's child named after it plus
 * "End". RemovePath destroys the oldest piece once more than four are queued.
 */
using UnityEngine;

[System.Serializable]
public class ProceduralMapGenerator : MonoBehaviour
{
	public Transform  player;

	public GameObject[]  path1;

	public GameObject[]  path2;

	internal GameObject[]  path;

	internal global::UnityScript.Lang.Array  paths;

	public Transform  pathTrigger;

	private int  randomNumber;

	private int  prevRandomNumber;

	private int  randomNumber1;

	private int  prevRandomNumber1;

	private GameObject  currentPath;

	private Transform  endTransform;

	private global::UnityScript.Lang.Array  remPath;

	public virtual void Awake()
	{
		Global.PROCEDURAL_MAP_GENERATOR = this;
		
		paths = new global::UnityScript.Lang.Array();
		
		paths.Push(path1);
		paths.Push(path2);
	}

	public virtual void Start()
	{
		remPath = new global::UnityScript.Lang.Array();

		currentPath = ((GameObject)(UnityEngine.Object.Instantiate(path1[0], Vector3.zero, Quaternion.identity) as GameObject));

		remPath.Push(currentPath);
		currentPath.name = path1[0].name;
		AllocatePrePath(2);
	}

	public virtual void RemovePath( GameObject current)
	{
		remPath.Push(current);
		
		if(remPath.length > 4)
		{
		    object removed = remPath.Shift();
		    
		    object target = removed;
		    if (!(target is UnityEngine.Object)) target = global::Boo.Lang.Runtime.RuntimeServices.Coerce(target, typeof(UnityEngine.Object));

		    UnityEngine.Object.Destroy((UnityEngine.Object)target);
		}
	}

	public virtual void AllocatePrePath( int count)
	{
		for(int i = 1; i <= count; i++)
		{
			// With two groups and the no-repeat rule, the groups alternate; prevRandomNumber1
			// starts at 0, so the order is path2, path1, path2, and so on.
			randomNumber1 = UnityEngine.Random.Range(0, paths.length);
			
			if(prevRandomNumber1 == randomNumber1)
			{
				while(prevRandomNumber1 == randomNumber1)
				{
					randomNumber1 = UnityEngine.Random.Range(0, paths.length);
				}
			}
			
			prevRandomNumber1 = randomNumber1;
			
			object group = paths[randomNumber1];
			if (!(group is GameObject[])) group = global::Boo.Lang.Runtime.RuntimeServices.Coerce(group, typeof(GameObject[]));
			path = (GameObject[]) group;
			
			randomNumber = UnityEngine.Random.Range(0, path.Length);
			
			// Read before currentPath is replaced, so the new piece attaches to the previous one.
			endTransform = GetChildPosition(currentPath.transform);
			
			currentPath = ((GameObject)(UnityEngine.Object.Instantiate(path[randomNumber], endTransform.position, endTransform.rotation) as GameObject));
			
			RemovePath(currentPath);
			
			// Instantiate appends "(Clone)" to the name; restoring the prefab name lets
			// GetChildPosition find the child, for example "Straight1End".
			currentPath.name = path[randomNumber].name;
			
			// The trigger goes to the last piece's starting point.
			if(i == count)
			{
				pathTrigger.position = endTransform.position;
				pathTrigger.rotation = endTransform.rotation;
			}
		}
	}

	public virtual Transform GetChildPosition( Transform parent)
	{
		return parent.FindChild(parent.name + "End");
	}
}
