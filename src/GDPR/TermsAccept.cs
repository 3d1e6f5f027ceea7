/*
 * Button that records GDPR consent on click, then notifies OnPolicyAccept listeners.
 */
using CalsaLio.Utils.Extensions;
using UnityEngine.Events;

namespace CalsaLio.GDPR
{
    public class TermsAccept : GDPRButton
    {
        public event UnityAction OnPolicyAccept;

        protected override void Click()
        {
            GDPRController.SetGDPRConsent();
            OnPolicyAccept.Dispatch();
        }
    }
}
