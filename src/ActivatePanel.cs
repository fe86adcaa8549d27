/*
 * Applies a show or hide state to every listed SetActiveChild. Start picks enabled or disabled
 * from isActiveOnStart, and SetEnable or SetDisable can switch all of them later.
 */
using UnityEngine;

public class ActivatePanel : MonoBehaviour
{
    public bool isActiveOnStart;
    public SetActiveChild[] child;

    void Start ()
    {
        if (isActiveOnStart)
            SetEnable();
        else
            SetDisable();
    }

    public void SetEnable()
    {
        foreach (var item in child)
        {
            item.SetEnable();
        }
    }

    public void SetDisable()
    {
        foreach (var item in child)
        {
            item.SetDisable();
        }
    }
}
