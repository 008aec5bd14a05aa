using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MouseOverUI : MonoBehaviour
{

    /*In the UI, there is no raycast that checks if the pointer is over some UI (besides buttons), 
     * to fix this, it is needed to implement, in this case using the data from https://answers.unity.com/questions/1502879/how-to-detect-mouse-hovering-over-any-canvas-eleme.html*/
    [SerializeField] private GraphicRaycaster m_Raycaster;
    PointerEventData m_PointerEventData;
    [SerializeField] private EventSystem m_EventSystem;
    private static MouseOverUI instance;

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
            m_Raycaster = GetComponent<GraphicRaycaster>();
            m_EventSystem = GetComponent<EventSystem>();
        }
        else
        {
            Destroy(this);
        }

    }

    public static bool CheckMouseOverUI()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //Set up the new Pointer Event
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            //Set the Pointer Event Position to that of the mouse position
            eventData.position = Input.mousePosition;
            //Create a list of Raycast Results
            List<RaycastResult> results = new List<RaycastResult>();
                     
            //Raycast using the Graphics Raycaster and mouse click position
            EventSystem.current.RaycastAll(eventData, results);
            
            return results.Count > 1;
        }
        else
        {
            return false;
        }
    }
}
