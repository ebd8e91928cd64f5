/*
 * In Awake, sets the reference pixels per unit of eight canvases from the current screen size,
 * averaging the height and width ratios against a 1200x1920 target.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour {

	public const float Target_Screen_Height = 1920;
	public const float Target_Screen_Width = 1200;
	public const float Pixels_Per_Unity_Unit = 100;

	public GameObject canvas1;
	public GameObject canvas2;
	public GameObject canvas3;
	public GameObject canvas4;
	public GameObject canvas5;
	public GameObject canvas6;
	public GameObject canvas7;
	public GameObject canvas8;

	public float ppu{
		get{ return _ppu; }
	}

	public float ppuScale{
		get{ return _ppu/Pixels_Per_Unity_Unit; }
	}

	private float _ppu;

	private static CanvasManager _instance;

	public static CanvasManager instance{
		get{ return _instance; }
	}

	void Awake(){
		_instance = this;
		float targetHeightScreenScaleRatio = Screen.height / Target_Screen_Height;
		float targetWidthScreenScaleRatio = Screen.width / Target_Screen_Width;
		// On a 1080x1920 screen: 1920/1920 = 1 and 1080/1200 = 0.9, which average to 0.95, so ppu
		// is 95 and ppuScale is 0.95.
		_ppu = ((targetHeightScreenScaleRatio + targetWidthScreenScaleRatio)/2f) * Pixels_Per_Unity_Unit;
		UpdateCanvasPPU(canvas1, _ppu);
		UpdateCanvasPPU(canvas2, _ppu);
		UpdateCanvasPPU(canvas3, _ppu);
		UpdateCanvasPPU(canvas4, _ppu);
		UpdateCanvasPPU(canvas5, _ppu);
		UpdateCanvasPPU(canvas6, _ppu);
		UpdateCanvasPPU(canvas7, _ppu);
		UpdateCanvasPPU(canvas8, _ppu);
	}

	void UpdateCanvasPPU(GameObject canvas, float ppu){
		// Each canvas must be assigned and carry a CanvasScaler, or this throws. The value is set
		// only once, in Awake.
		canvas.GetComponent<CanvasScaler>().referencePixelsPerUnit = ppu;
	}
}
