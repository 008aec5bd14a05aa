/*
 * Keeps one instance that switches its Image between the on and off sprites. A duplicate destroys
 * only its own component and leaves its GameObject in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class StopGameController : MonoBehaviour
{
    public Sprite off;
    public Sprite on;
    Image image;

    private static StopGameController instance;
    public static StopGameController Instance { get { return instance; } }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }

        instance = this;

        image = GetComponent<Image>();
    }

    public void UpdateStopStart(bool value)
    {
        if (value)
            image.sprite = on;
        else
            image.sprite = off;
    }

}
