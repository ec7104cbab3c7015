// Stand-ins for the outside ad service (GMHZ_Show), the rate prompt (AppAdvisory.VSRATE) and the
// tween library's namespace (DG.Tweening, only named in a using). No ad is shown and nobody is asked:
// each says what it would do. It is not the packages' code.
using UnityEngine;

public class GMHZ_Show
{
    public static readonly GMHZ_Show Instance = new GMHZ_Show();

    /// <summary>No rewarded video is ever ready, unless a test sets it.</summary>
    public static bool IncentivizedAvailable;

    public void ShowNow()
    {
        Debug.Log("[ad service] an interstitial would show here");
    }
}

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static int asked;

        public static void ShowRateUsMessage()
        {
            asked++;
            Debug.Log("[rate prompt] the player would be asked to rate the game");
        }
    }
}

namespace DG.Tweening
{
    static class TweenNamespace { }
}
