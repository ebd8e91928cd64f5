/*
 * Lets the object be dragged vertically while the grab point stays under the pointer.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public class EpicScroller : MonoBehaviour, IBeginDragHandler, IDragHandler {
    private float _mouseYOffset;
    
    private void Start()
    {
    }
    
    private void Update()
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stores the gap between pointer and object when the drag starts: a pointer at y 300 over
        // an object at 250 stores 50, so moving the pointer to 400 puts the object at 350. x and z
        // never change.
        _mouseYOffset = (EpicUtils.GetMousePosition().y - transform.position.y);
    }

    public void OnDrag(PointerEventData eventData)
    {
        float belowMouse = EpicUtils.GetMousePosition().y - _mouseYOffset;
        Vector3 newPos = new Vector3(transform.position.x, belowMouse, transform.position.z);
        gameObject.transform.position = newPos;
    }
}
