/*
 * Panel for the resource being looked at. ShowResourceInfo sets the title and progress fill and
 * shows the panel, UpdateResourcePanel changes only the fill, and HidePanel hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceCanvas : MonoBehaviour
{
    public Image icon;
    public Text title;
    public Image progress;

    public GameObject resourcePanel;

    public void ShowResourceInfo(ResourceProfile resourceData, float progressValue)
    {
        title.text = resourceData.Name;
        progress.fillAmount = progressValue;

        resourcePanel.SetActive(true);
    }

    public void UpdateResourcePanel(float progressValue)
    {
        progress.fillAmount = progressValue;
    }

    public void HidePanel()
    {
        resourcePanel.SetActive(false);
    }
}
