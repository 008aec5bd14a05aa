using UnityEngine;

public class EyeRotation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Time.deltaTime * 2, 0, 0, Space.Self);
        transform.Rotate(0, Time.deltaTime * 2, 0, Space.Self);

    }
}
