/*
 * Closes one selectable UI element's child popup when selection moves to another element, using a
 * shared UIObjectManager. On deselect, an element records itself as selectedObject and, if it has
 * a childObject, as hideOnDeselect. On select, an element with a child, or with neither a child
 * nor a parent, hides the recorded element's child. The exception is when the recorded element
 * names this object as its parentObject. Elements with only a parentObject do nothing on select.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HideOnDeselect : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public UIObjectManager selectionMan;
    public GameObject childObject;
    public GameObject parentObject;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnSelect(BaseEventData data)
    {
        Onsel();
    }
    
    void Onsel()
    {
        if (childObject)
        {
            if (selectionMan.hideOnDeselect)
            {
                HideOnDeselect tmpsel = selectionMan.hideOnDeselect;
                if (tmpsel)
                {
                    // If this object is the recorded element's parent, reselecting it leaves that
                    // element's child visible.
                    if (tmpsel.parentObject != gameObject)
                    {
                        selectionMan.hideOnDeselect.childObject.SetActive(false);
                    }
                }
            }
        }
        else if (!childObject && !parentObject)
        {
            if (selectionMan.hideOnDeselect)
            {
                HideOnDeselect tmpsel = selectionMan.hideOnDeselect;
                if (tmpsel)
                {
                    if (tmpsel.parentObject != gameObject)
                    {
                        selectionMan.hideOnDeselect.childObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void OnDeselect(BaseEventData data)
    {
        OnDeSel();
    }
    void OnDeSel()
    {
        if (selectionMan)
        {
            selectionMan.selectedObject = gameObject;
        }
        if (childObject)
        {
            // Only elements that own a child become the one whose child the next selection may
            // hide.
            selectionMan.hideOnDeselect = gameObject.GetComponent<HideOnDeselect>();
        }
    }
}
