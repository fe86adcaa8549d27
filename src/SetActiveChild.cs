/*
 * Activates or deactivates every direct child of this object. SetEnable hides the children when
 * hideOnEnabel is set and SetDisable hides them when hideOnDisable is set; otherwise each shows
 * them.
 */
using UnityEngine;

public class SetActiveChild : MonoBehaviour
{
    public bool hideOnEnabel;
    public bool hideOnDisable;

    private Transform myTransform;

    private void Awake()
    {
        myTransform = GetComponent<Transform>();
    }

    public void SetChildActive(bool isActive)
    {
        foreach (Transform item in myTransform)
        {
            item.gameObject.SetActive(isActive);
        }
    }

    public void SetEnable()
    {
        SetChildActive(!hideOnEnabel);
    }

    public void SetDisable()
    {
        SetChildActive(!hideOnDisable);
    }
}
