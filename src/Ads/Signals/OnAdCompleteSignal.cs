/*
 * Signal that carries an AdResultData when an ad completes.
 */
using CalsaLio.Ads.Data;
using CalsaLio.Strange;

namespace CalsaLio.Ads.Signals
{
    public class OnAdCompleteSignal : HSignal<AdResultData>
    {
    }
}
