/// <summary>
/// Health, energy and food, either as current values or as their maxima.
/// </summary>
[System.Serializable]
public class VitalParams
{
    public float Health;
    public float Energy;
    public float Food;
}
