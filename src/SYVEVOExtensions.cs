/*
 * Small extension helpers for lists, strings and GameObject hierarchies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SYVEVOExtensions
{
	public static void RemoveAllFromList<T>(this List<T> list, List<T> otherList)
	{
		int otherListCount = otherList.Count;
		for(int i = 0; i < otherListCount; ++i)
		{
			// List.Remove drops only the first match, so each entry of otherList removes one copy;
			// an entry listed twice removes two.
			list.Remove(otherList[i]);
		}
	}
		
	public static string Capitalize(this string s)
	{
		if (string.IsNullOrEmpty(s))
		{ 
			return string.Empty; 
		}
		if (s.Length > 1) 
		{ 
			return char.ToUpper(s[0]) + s.Substring(1); 
		}
		return s.ToUpper();
	}
	
	public static void ChangeLayerOfHeirarchy(this GameObject obj, int layer)
	{
		// Passing true includes inactive children, and the result also holds obj's own transform.
		foreach(Transform t in obj.GetComponentsInChildren<Transform>(true))
		{
			t.gameObject.layer = layer;
		}
	}
	
}
