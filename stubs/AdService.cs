// Stand-in for the ad service, which is not rebuilt: the component of the object named
// "GMHZ_Show". ShowNow only records that an ad was asked for.
using UnityEngine;

public class AdService : MonoBehaviour
{
    public static int Shown;

    void ShowNow()
    {
        Shown++;
        Debug.Log("[ad stand-in] ad shown");
    }
}
