/*
 * Binds a settings toggle to ads consent: the toggle starts from the stored GDPR consent, and each
 * click writes the new value to both GDPR storage and the ads model.
 */
using CalsaLio.Ads;
using CalsaLio.GDPR;
using CalsaLio.Strange;

namespace CalsaLio.Settings
{
    public class AdsConsentToggleMediator : HToggleMediator<AdsConsentToggle>
    {
        [Inject]
        private IAdsModel adsModel;
        
        
        public override void OnRegister()
        {
            Setup(GDPRController.GetAdsConsent());
            base.OnRegister();
        }

        protected override void OnClick(bool value)
        {
            GDPRController.SetAdsConsent(value);
            adsModel.SetConsent(value);
        }
    }
}
