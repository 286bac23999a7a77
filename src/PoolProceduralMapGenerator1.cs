/*
 * Lays track segments end to end, taken from the children of two pool objects. Awake registers the
 * generator in Global and gathers each pool's children into its own list. Start places pool1's
 * child 11 at the origin and allocates two segments. Each allocation snaps a random segment onto
 * the previous one's End child, then moves pathTrigger to the last end. RemovePath keeps the last
 * four segments placed. Anything older is moved far away and put back under its
 * PathFixtures.myParent, which makes it selectable again after SetPool.
 */
using System;

using UnityEngine;

using Runtime = Boo.Lang.Runtime.RuntimeServices;

using UnityScript.Lang;

[Serializable]
public class PoolProceduralMapGenerator1 : MonoBehaviour
{
	public virtual void Awake()
	{
		Global.POOL_PROCEDURAL_MAP_GENERATOR = this;
		path1 = new UnityScript.Lang.Array();
		path2 = new UnityScript.Lang.Array();
		SetPool();
		paths = new UnityScript.Lang.Array();
		paths.Push(path1);
		paths.Push(path2);
	}
	
	public virtual void Start()
	{
		remPath = new UnityScript.Lang.Array();
		// This needs pool1 to have at least 12 children.
		currentPath = ((Transform)path1[11]);
		currentPath.parent = null;
		currentPath.position = Vector3.zero;
		currentPath.rotation = Quaternion.identity;
		remPath.Push(currentPath);
		// Rebuilding the lists after unparenting takes the placed segment out of path1.
		SetPool();
		AllocatePrePath(2);
	}
	
	public virtual void FixedUpdate()
	{
	}
	
	/// <summary>
	/// Only segments that are still children of a pool can be picked, so placed segments are
	/// excluded until they are recycled.
	/// </summary>
	public virtual void SetPool()
	{
		path1.Clear();
		path2.Clear();
		foreach (Transform transform_ in pool1.transform)
			path1.Add(transform_);
		foreach (Transform transform_ in pool2.transform)
			path2.Add(transform_);
	}
	
	public virtual void RemovePath(Transform current)
	{
		remPath.Push(current);
		// The starting segment counts, so the fifth push evicts it.
		if (remPath.length > 4)
		{
			Transform transform_ = ((Transform)remPath.Shift());
			transform_.position = new Vector3 {x = -10000.0f, y = -10000.0f, z = -10000.0f};
			transform_.parent = ((PathFixtures)transform_.GetComponent(typeof(PathFixtures))).myParent;
		}
	}
	
	public virtual void AllocatePrePath(int count)
	{
		for (int index = 1; index <= count; ++index)
		{
			randomNumber = UnityEngine.Random.Range(0, paths.length);
			// With two pools and prevRandomNumber starting at 0, the picks alternate pool2, pool1,
			// pool2, and so on.
			if (prevRandomNumber == randomNumber)
			{
				while (prevRandomNumber == randomNumber)
				{
					randomNumber = UnityEngine.Random.Range(0, paths.length);
				}
			}
			prevRandomNumber = randomNumber;
			// The picked pool's segments become path, and one of them is placed next.
			path = (Transform[])((UnityScript.Lang.Array)paths[randomNumber]).ToBuiltin(typeof(Transform));
			randomNumber1 = UnityEngine.Random.Range(0, path.Length);
			endTransform = GetChildPosition(currentPath);
			currentPath = path[randomNumber1];
			currentPath.parent = null;
			currentPath.position = endTransform.position;
			currentPath.rotation = endTransform.rotation;
			RemovePath(currentPath);
			SetPool();
			if (index == count)
			{
				// The trigger placed at the last end asks for more track once the player reaches
				// it.
				pathTrigger.position = endTransform.position;
				pathTrigger.rotation = endTransform.rotation;
			}
		}
	}
	
	public virtual Transform GetChildPosition(Transform parent)
	{
		// A segment named X must have a child named XEnd.
		return parent.FindChild(Runtime.op_Addition(parent.name, "End"));
	}
	
	public GameObject pool1;
	public GameObject pool2;
	public Transform pathTrigger;
	internal UnityScript.Lang.Array path1;
	internal UnityScript.Lang.Array path2;
	internal Transform[] path;
	internal UnityScript.Lang.Array paths;
	int randomNumber;
	int prevRandomNumber;
	int randomNumber1;
	Transform currentPath;
	Transform endTransform;
	UnityScript.Lang.Array remPath;
}
