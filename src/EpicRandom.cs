/*
 * Wraps Unity's random generator with an inclusive int range and builds random enum picks, list
 * picks and in-place shuffles on top of it. Everything funnels through Range, so int bounds here
 * are inclusive at both ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class EpicRandom {

	public static int Range(int min, int max) {
		// Unity's int Range excludes max, so adding 1 makes max reachable: Range(1, 3) can return
		// 1, 2 or 3.
		return UnityEngine.Random.Range(min, max + 1);
	}

	public static float Range(float min, float max) {
		return UnityEngine.Random.Range(min, max);
	}

	public static T GetRandomEnum<T>()  {
		return GetRandomEnum<T>(0, Enum.GetNames(typeof(T)).Length - 1);
	}

	/// <summary>
	/// Picks by position in Enum.GetValues order, not by underlying value; indices are clamped into
	/// 0..values.Length-1 with start no greater than end.
	/// </summary>
	public static T GetRandomEnum<T> (int startIndex, int endIndex) {
		Array values = Enum.GetValues (typeof(T));
		startIndex = EpicUtils.Clamp (startIndex, 0, endIndex);  // trust valid range
		endIndex = EpicUtils.Clamp (endIndex, startIndex, values.Length - 1);
		return (T)values.GetValue (Range (startIndex, endIndex));
	}

	/// <summary>
	/// If every value is excluded the list is empty, Range(0, -1) gives 0, and indexing it throws.
	/// </summary>
	public static T GetRandomEnum<T>(List<T> excludedValues) {
		Array values = Enum.GetValues (typeof(T));
		List<T> valuesNotExcluded = new List<T> ();
		for(int i = 0; i < values.Length; i++) {
			T currentValue = (T)values.GetValue (i);
			if (!excludedValues.Contains (currentValue)) {
				valuesNotExcluded.Add (currentValue);
			}
		}
		return GetRandomElementOfList (valuesNotExcluded);
	}

    /// <summary>
    /// Fisher-Yates shuffle.
    /// </summary>
    public static void ShuffleList<T>(this IList<T> list)
    {   
        ShuffleList (list, 0, list.Count - 1);
    }

	/// <summary>
	/// Shuffles in range inclusive.
	/// </summary>
	public static void ShuffleList<T>(this IList<T> list, int startIndex, int endIndex) {
		startIndex = EpicUtils.Clamp (startIndex, 0, endIndex);  // trust valid range
		endIndex = EpicUtils.Clamp (endIndex, startIndex, list.Count - 1);
		// Each i from start to end-1 swaps with a random index in [i, end]; for 4 items i runs 0,
		// 1, 2.
		for(int i = startIndex; i < endIndex; i++) {
			int randomIndex = EpicRandom.Range (i, endIndex);
			T temp = list [randomIndex];
			list [randomIndex] = list [i];
			list [i] = temp;
		}
	}
	
	public static T GetRandomElementOfList<T>(List<T> list){
		int randomIndex = EpicRandom.Range(0, list.Count - 1);
		return list[randomIndex];
	}

	public static T GetRandomElementOfList<T>(List<T> list, List<T> excludedValues){
		List<T> validOptions = list.Where(t => !excludedValues.Contains(t)).ToList();
		return GetRandomElementOfList (validOptions);
	}
}
