/*
 * Places this RectTransform at a 0 to 1 fraction of its parent's world-space width, with an
 * optional margin trimmed from both sides. In question mode the script removes itself and its
 * object.
 */
using UnityEngine;

public class TimeLine : MonoBehaviour
{

    GameObject panel;
    RectTransform parentRect, childRect;
    float speed = 1;
    // Use this for initialization
    void Start()
    {
        if (SceneData.questionMode)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }

        childRect = GetComponent<RectTransform>();
        parentRect = transform.parent.gameObject.GetComponent<RectTransform>();
    }

    public void Move(float percentage)
    {
        Vector3[] corners = new Vector3[4];

        parentRect.GetWorldCorners(corners);

        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so indices 0 and 2
        // give the left and right x.
        float xMin = corners[0].x;
        float xMax = corners[2].x;

        float xRange = xMax - xMin;

        childRect.position = new Vector3(
            (xMin + xRange * percentage),
            childRect.position.y,
            childRect.position.z
        );
    }



    public void Move(float percentage, float margin)
    {
        Vector3[] corners = new Vector3[4];

        parentRect.GetWorldCorners(corners);

        float xRange = corners[2].x - corners[0].x;

        // The margin is a fraction of the full width taken from each side; width 100 with margin
        // 0.1 maps percentage 0 to 1 onto 10 to 90.
        float xMin = corners[0].x + xRange * margin;

        float xMax = corners[2].x - xRange * margin;

        xRange = xMax - xMin;

        childRect.position = new Vector3(
            (xMin + xRange * percentage),
            childRect.position.y,
            childRect.position.z
        );
    }

}
