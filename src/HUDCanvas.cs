/*
 * Shows health, energy and food as image fills, each being the current value from VitalParams
 * divided by its maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDCanvas : MonoBehaviour {
    public Image healthSlider;
    public Image energySlider;
    public Image foodSlider;
    
	private void Awake ()
    {
	}
	
    public void UpdateHUD(VitalParams max, VitalParams curr)
    {
        healthSlider.fillAmount = curr.Health / max.Health;
        energySlider.fillAmount = curr.Energy / max.Energy;
        foodSlider.fillAmount = curr.Food / max.Food;
    }
}
