using UnityEngine;
using UnityEngine.UI;

public class LookAtCamera : MonoBehaviour
{
    public Camera cameraToLookAt;
    void Start()
    {
        //Find in the scene the first camera tagged “MainCamera”. It returns null if there is none.
        cameraToLookAt = Camera.main;
    }

    void Update()
    {
        Vector3 v = transform.position - cameraToLookAt.transform.position;
        // Only the vertical offset is kept, so the object turns to face directly away from the
        // camera on the horizontal plane and never tilts.
        v.x = v.z = 0.0f;
        transform.LookAt(2 * transform.position - v - cameraToLookAt.transform.position);


    }
}
