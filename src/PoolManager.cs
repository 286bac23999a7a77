/*
 * Spawn takes a free instance of the named prefab from pool, or, when none is left, instantiates
 * the prefab and records the instance's name in spawned. Despawn deactivates an instance and
 * pushes it onto its name's stack. The statics go through instance, which Awake sets, so they work
 * only after a PoolManager has awoken.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the level's prefabs by name and recycles their instances: Despawn deactivates one and
/// keeps it for the next Spawn of the same name.
/// </summary>
[System.Serializable]
public class PoolManager : MonoBehaviour
{
	public GameObject[] prefabs;

	static PoolManager instance;
	Dictionary<string, Stack<GameObject>> pool = new Dictionary<string, Stack<GameObject>>();
	Dictionary<GameObject, string> spawned = new Dictionary<GameObject, string>();

	public void Awake()
	{
		instance = this;
	}

	public static GameObject Spawn(string name)
	{
		GameObject prefab = instance.Prefab(name);
		return Spawn(name, prefab.transform.position, prefab.transform.rotation);
	}

	public static GameObject Spawn(string name, Vector3 position, Quaternion rotation)
	{
		Stack<GameObject> free;
		GameObject go = null;
		if (instance.pool.TryGetValue(name, out free))
			while (free.Count > 0 && go == null)
				go = free.Pop();
		if (go == null)
		{
			go = (GameObject)Instantiate(instance.Prefab(name), position, rotation);
			go.name = name;
			instance.spawned[go] = name;
		}
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.SetActive(true);
		return go;
	}

	public static void Despawn(GameObject go)
	{
		string name;
		if (!instance.spawned.TryGetValue(go, out name))
			name = go.name;
		go.SetActive(false);
		if (!instance.pool.ContainsKey(name))
			instance.pool[name] = new Stack<GameObject>();
		// The Contains check keeps a second Despawn of the same object from stacking it twice.
		if (!instance.pool[name].Contains(go))
			instance.pool[name].Push(go);
	}

	GameObject Prefab(string name)
	{
		foreach (GameObject prefab in prefabs)
			if (prefab.name == name)
				return prefab;
		Debug.LogError("PoolManager has no prefab named " + name);
		return null;
	}
}
