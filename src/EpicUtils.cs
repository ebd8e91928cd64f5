/*
 * Small helpers for clamping and rounding, thousands-separated formatting, bulk work on a
 * GameObject's children, CanvasGroup fades, a real-time wait and position conversions. The fades
 * and WaitForRealSeconds are yielded from Unity coroutines and advance once per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class EpicUtils {

	public static float Clamp(float value, float inclusiveMinimum, float inclusiveMaximum) {
		if (value < inclusiveMinimum) {
			return inclusiveMinimum;
		} else if (value > inclusiveMaximum) {
			return inclusiveMaximum;
		} else {
			return value;
		}
	}

	public static int Clamp(int value, int inclusiveMinimum, int inclusiveMaximum) {
		if (value < inclusiveMinimum) {
			return inclusiveMinimum;
		} else if (value > inclusiveMaximum) {
			return inclusiveMaximum;
		} else {
			return value;
		}
	}

	public static float RoundToNearest(float value, float roundTo) {
		// Example: 7.3 to the nearest 0.5 is Round(14.6) = 15, times 0.5 = 7.5; Mathf.Round sends
		// exact halves to the even integer.
		return Mathf.Round ((value / roundTo)) * roundTo;
	}

    public static string addCommas(this int number)
    {
        // Example: 1234567 becomes "1,234,567"; the separator follows the current culture.
        return string.Format("{0:#,###0}", number);
    }

    public static string addCommas(float number)
    {
        // Not an extension, unlike the int overload; keeps up to two decimals, so 1234.567 becomes
        // "1,234.57".
        return number.ToString("##,##0.##");
    }

    public static void DestroyAllChildren(GameObject parent)
    {
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during the
            // loop and indexing forward reaches every child.
            GameObject.Destroy(parent.transform.GetChild(i).gameObject);
        }
    }

    public static void RecycleAllChildren(GameObject parent)
    {
        int numChildren = parent.transform.childCount;

        // Walks from the last child down, so indices stay valid even if recycling detaches a child
        // from this parent.
        for (int i = numChildren - 1; i >= 0; i--)
        {
            ObjectPool.Recycle(parent.transform.GetChild(i).gameObject);
        }
    }

	public static void FadeAllChildren(GameObject parent, float toAlpha) {
		for(int i = 0; i < parent.transform.childCount; i++){
			Transform child = parent.transform.GetChild (i);
			GameObject childObject = child.gameObject;
			if(childObject.GetComponent<Renderer>() != null){
				Color c = childObject.GetComponent<Renderer>().material.color;
				c.a = toAlpha;
				childObject.GetComponent<Renderer>().material.color = c;
			}
			if(child.childCount > 0){
				FadeAllChildren(childObject, toAlpha);
			}
		}
	}

	public static IEnumerator FadeInUIElement(CanvasGroup canvas, float duration, float endingAlpha = 1) {
        float startingAlpha = canvas.alpha;
		// The rate is fixed from the starting alpha; example: 0 to 1 over 0.5 seconds adds 2 per
		// second, scaled by each frame's deltaTime. If alpha already equals or exceeds the target
		// the loop never runs.
		float alphaPerSecond = (endingAlpha - startingAlpha) / duration;
		while (canvas.alpha < endingAlpha) {
			canvas.alpha += alphaPerSecond * Time.deltaTime;
			if (canvas.alpha > endingAlpha) {
				canvas.alpha = endingAlpha;
			}
			yield return null;
		}
	}

	public static IEnumerator FadeOutUIElement(CanvasGroup canvas, float duration, float endingAlpha = 0) {
        float startingAlpha = canvas.alpha;
		float alphaPerSecond = (startingAlpha - endingAlpha) / duration;
		while (canvas.alpha > endingAlpha) {
			canvas.alpha -= alphaPerSecond * Time.deltaTime;
			if (canvas.alpha < endingAlpha) {
				canvas.alpha = endingAlpha;
			}
			yield return null;
		}
	}

    public class WaitForRealSeconds : CustomYieldInstruction
    {
        readonly float waitTime;

        public WaitForRealSeconds(float time)
        {
            // The deadline uses realtimeSinceStartup, so the wait ignores Time.timeScale and still
            // ends when timeScale is 0.
            waitTime = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < waitTime; }
        }
    }

	public static IEnumerable<T> GetEnumValues<T>()
	{
		return (T[])Enum.GetValues(typeof(T));
	}

	public static Vector3 ConvertWorldPositionToLocal(Vector3 worldPosition, Transform localTransform)
	{
		return localTransform.InverseTransformPoint(worldPosition);
	}

	public static Vector3 ConvertWorldPositionToLocal_Rect(Vector3 worldPosition, RectTransform localRectTransform)
	{
		return localRectTransform.InverseTransformPoint(worldPosition);
	}

	public static Vector3 GetMousePosition()
	{
		return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y));
	}
}
