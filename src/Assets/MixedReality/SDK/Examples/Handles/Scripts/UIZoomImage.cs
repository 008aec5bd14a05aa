/*
 * Zooms a UI element with the scroll wheel, keeping its scale between the starting scale and
 * maxZoom times it. Each scroll moves the pivot to the point under the mouse and shifts
 * localPosition to make up for it, so zooming happens around the cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class UIZoomImage : MonoBehaviour, IScrollHandler
{
    [SerializeField] private float zoomSpeed = 0.1f;
    [SerializeField] private float maxZoom = 10f;

    private Vector3 initialScale;
    private RectTransform rectTransform;
    private Vector2 _startPinchCenterPosition;

    private void Awake()
    {
        initialScale = transform.localScale;
        rectTransform = GetComponent<RectTransform>();
    }

    public void OnScroll(PointerEventData eventData)
    {
        // The same amount is added on every axis; for example, scrollDelta.y 1 with zoomSpeed 0.1
        // takes a scale of 1 to 1.1.
        var localScaleDelta = (Vector3.one * (eventData.scrollDelta.y * zoomSpeed));
        var desiredScale = transform.localScale + localScaleDelta;
        desiredScale = ClampDesiredScale(desiredScale);

        transform.localScale = desiredScale;

        var curMousePosition = (Vector2)Input.mousePosition;
        var rect = rectTransform;



        RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, curMousePosition, null, out _startPinchCenterPosition);
        // Turns the pivot into an offset from the bottom-left corner; adding the mouse point,
        // which is local to the pivot, and dividing by the size gives the new normalized pivot.
        var pivotOriginalPosition = new Vector2(rect.pivot.x * rect.rect.size.x, rect.pivot.y * rect.rect.size.y);
        var pivotPosition = pivotOriginalPosition + _startPinchCenterPosition;
        SetPivot(rect, new Vector2(pivotPosition.x / rect.rect.width, pivotPosition.y / rect.rect.height));

        transform.localScale = desiredScale;
    }

    private Vector3 ClampDesiredScale(Vector3 desiredScale)
    {
        // The clamp works per component: with initialScale 1 and maxZoom 10, each axis stays
        // within 1 to 10.
        desiredScale = Vector3.Max(initialScale, desiredScale);
        desiredScale = Vector3.Min(initialScale * maxZoom, desiredScale);
        return desiredScale;
    }

    private static void SetPivot(RectTransform rectTransform, Vector2 pivot)
    {
        if (rectTransform == null) return;

        var size = rectTransform.rect.size;
        var deltaPivot = rectTransform.pivot - pivot;
        // Changing the pivot alone would move the element on screen, so localPosition is shifted
        // back by the pivot change times the size and the x scale.
        var deltaPosition = new Vector3(deltaPivot.x * size.x, deltaPivot.y * size.y) * rectTransform.transform.localScale.x;
        rectTransform.pivot = pivot;
        rectTransform.localPosition -= deltaPosition;
    }
}
