/*
 * Keeps a list of inactive instances of one prefab, parented under this object, and hands out
 * inactive ones on request, optionally growing the list when all are in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPooler : MonoBehaviour 
{
    public GameObject pooledObject;
    public int pooledAmount = 20;
	public bool willGrow = true;
	public int growAmount = 20;

    private List<GameObject> pool;

    private void Awake()
    {
		pool = new List<GameObject>();
		AddToPool(pooledAmount);
    }

    /// <summary>
    /// Returns the first inactive object without activating it, so a caller that doesn't activate
    /// it gets the same one next time.
    /// </summary>
    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pool.Count; i++)
		{
			if (!pool[i].activeInHierarchy)
			{
				return pool[i];
			}
		}
		if (willGrow)
		{
			AddToPool(growAmount);
			// Returns the first of the new batch: with 20 in use and growAmount 20, the pool
			// reaches 40 and index 20 is returned.
			return pool[(pool.Count-growAmount)];
		}
		return null;
    }

	private void AddToPool(int amount)
	{
		int origCount = pool.Count;
		int newCount = pool.Count + amount;
		for (int i = origCount; i < newCount; i++)
		{
			pool.Add((GameObject)Instantiate(pooledObject));
			pool[i].transform.parent = transform;
			pool[i].SetActive(false);
		}
	}

	public void DisableAll()
	{
		foreach (GameObject tempObject in pool) 
		{
			tempObject.SetActive (false);
		}
	}

    /// <summary>
    /// Deactivation waits until the end of the current frame.
    /// </summary>
    public void SafeDisableAll()
    {
        StartCoroutine("DisableAtEndOfFrame");
    }

    private IEnumerator DisableAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        DisableAll();
    }

	public List<GameObject> GetActiveObjects()
	{
		List<GameObject> activeObjects = new List<GameObject>();
		for (int i = 0; i < pool.Count; i++)
		{
			if (pool[i].activeInHierarchy)
			{
				activeObjects.Add(pool[i]);
			}
		}
		return activeObjects;
	}
}
