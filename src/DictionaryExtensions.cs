/*
 * Sets every value to one item; an empty dictionary is filled with a key for each member of the
 * enum TKey.
 */
using System;
using System.Collections.Generic;

public static class DictionaryExtensions
{
	public static void Populate<TKey,T>(this Dictionary<TKey, T> d, T value)
	{
		if (d.Count == 0)
		{
			if(Enum.GetValues(typeof(TKey)).Length > 0)
			{
				foreach(TKey e in Enum.GetValues(typeof(TKey)))
				{
					d[e] = value;
				}
			}
		}
		else
		{
			var keys = new List<TKey>(d.Keys);
			foreach(TKey e in keys)
			{
				d[e] = value;
			}
		}
	}
}
