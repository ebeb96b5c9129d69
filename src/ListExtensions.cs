using UnityEngine;
using System.Collections.Generic;

public static class ListExtensions
{
	/// <summary>
	/// A random element, or the default (null for clips) when the list is empty.
	/// </summary>
	public static T GetRandom<T>(this List<T> list)
	{
		if(list.Count == 0)
			return default(T);
		
		return list[Random.Range(0, list.Count)];
	}
}
