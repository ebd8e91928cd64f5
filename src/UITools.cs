/*
 * Static helpers for Unity UI RectTransforms. They read anchor spans as fractions of the parent,
 * scale those spans by screen size, shift or set anchored positions, and rewrite vertical anchors
 * from current offsets.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UITools {

	public static float GetPercentOfParentWidth (RectTransform rect)
	{
		// Anchors are fractions of the parent, so anchors 0.2 and 0.7 give 0.5 (half the parent
		// width); offsets are ignored.
		return rect.anchorMax.x - rect.anchorMin.x;
	}

	public static float GetPercentOfParentHeight (RectTransform rect)
	{
		return rect.anchorMax.y - rect.anchorMin.y;
	}

	public static float GetCurrentPixelWidth (RectTransform rect)
	{
		// Multiplies by the full screen width, so the result matches real pixels only when the
		// parent spans the whole screen.
		return Screen.width * GetPercentOfParentWidth(rect);
	}

	public static float GetCurrentPixelHeight (RectTransform rect)
	{
		return Screen.height * GetPercentOfParentHeight(rect);
	}

	public static void Shift (GameObject uiObj, float xAdj, float yAdj)
	{
		Vector2 currentPos = uiObj.GetComponent<RectTransform> ().anchoredPosition;
		uiObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (currentPos.x + xAdj, currentPos.y + yAdj);
	}

	public static void SetAnchorsToCurrentPosition (GameObject uiObj)
	{
		RectTransform rect = uiObj.GetComponent<RectTransform> ();
		RectTransform parent = uiObj.transform.parent.GetComponent<RectTransform> ();
		float parentHeight = parent.rect.height;

		// Example: parent height 200 and offsetMin.y -50 give 150, then 0.75. Abs drops each
		// offset's sign.
		float yOffsetMin = parentHeight - (Mathf.Abs (rect.offsetMin.y));
		float yOffsetMax = parentHeight - (Mathf.Abs (rect.offsetMax.y));

		float percentOfParentMin = yOffsetMin / parentHeight;
		float percentOfParentMax = yOffsetMax / parentHeight;

		rect.anchorMin = new Vector2 (rect.anchorMin.x, percentOfParentMin);
		rect.anchorMax = new Vector2 (rect.anchorMax.x, percentOfParentMax);

		// Zeroing both offsets, x included, puts the edges on the anchors; horizontal offsets are
		// dropped, not converted.
		rect.offsetMin = Vector2.zero;
		rect.offsetMax = Vector2.zero;
		
	}

	public static void MoveTo (GameObject uiObj, Vector2 newPosition)
	{
		UITools.MoveTo (uiObj.GetComponent<RectTransform> (), newPosition);
	}

	public static void MoveTo (RectTransform rectTransform, Vector2 newPosition)
	{

		rectTransform.anchoredPosition = newPosition;


	}

	public static Vector2 GetNewPosition (GameObject uiObj, float xAdj, float yAdj)
	{
		Vector2 currentPos = uiObj.GetComponent<RectTransform> ().anchoredPosition;
		return new Vector2 (currentPos.x + xAdj, currentPos.y + yAdj);

	}

	public static Rect GetRectTransformPixelSize (this RectTransform rectTransform)
	{
		return RectTransformUtility.PixelAdjustRect (rectTransform, CanvasManager.instance.canvas1.GetComponent<Canvas>());
	}
	
}
