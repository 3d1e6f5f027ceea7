/*
 * Signal that carries an AdShowData when an ad is shown.
 */
using CalsaLio.Ads.Data;
using CalsaLio.Strange;

namespace CalsaLio.Ads.Signals
{
    public class OnAdShowSignal : HSignal<AdShowData>
    {
    }
}
