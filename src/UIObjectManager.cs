using UnityEngine;

/// <summary>
/// Shared by the HideOnDeselect items: the item last deselected that has a child, and the last deselected object.
/// </summary>
public class UIObjectManager : MonoBehaviour
{
    public HideOnDeselect hideOnDeselect;
    public GameObject selectedObject;
}
