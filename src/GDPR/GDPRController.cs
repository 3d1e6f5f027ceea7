/*
 * Gates startup on stored privacy choices. On Start it reads HPlayerPrefs keys and either loads
 * the next scene at once or walks the player through the terms, ads policy and consent windows.
 * Window events chain the steps, and the final ads choice is saved before the next scene loads.
 * The static helpers share the same keys with other classes that record or read consent.
 */
using DG.Tweening;
using CalsaLio.Utils;
using CalsaLio.Utils.PlayerPrefs;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.GDPR
{
    public class GDPRController : MonoBehaviour
    {
        #region Fields

        [SerializeField] GameObject background;

        [SerializeField] TermsUpdateWindow termsWindow;

        [SerializeField] AdsPolicyWindow adsPolicyWindow;

        [SerializeField] GDPRWindow consentWindow;

        #endregion


        #region Unity methods

        void Start()
        {

            // Only the presence of the key is checked, not its value.
            if(HasGDPRConsent())
            {
                // A stored false ads choice still creates the key, so a player who declined ads
                // also skips every window here.
                if(HasAdsConsent())
                {
                    SceneUtils.LoadNextScene();
                }
                else
                {
                    background.SetActive(true);
                    // Passing true reuses the accepted-terms path, so only the ads policy window
                    // is shown.
                    OnTermsConsentUpdate(true);
                }
            }
            else
            {
                background.SetActive(true);

                termsWindow.Show();
                termsWindow.OnPolicyUpdate += OnTermsConsentUpdate;
            }

            // Closing the consent window sends the player back to the terms window, so declining
            // terms loops until they are accepted.
            consentWindow.OnHide += OnConsentWindowHide;
        }

        #endregion


        #region Methods

        /// <summary>
        /// True moves on to the ads policy window. False opens the consent window, whose hide event
        /// leads back to terms.
        /// </summary>
        void OnTermsConsentUpdate( bool updateState )
        {
            if(updateState)
            {
                adsPolicyWindow.Show();
                adsPolicyWindow.OnAdsPolicyButtonClicked += OnAdsPolicyButtonClicked;
            }
            else
            {
                consentWindow.Show();
            }
        }

        static void OnAdsPolicyButtonClicked( bool accepted )
        {
            SetAdsConsent(accepted);
            SceneUtils.LoadNextScene();
        }

        void OnConsentWindowHide() => termsWindow.Show();

        #region Consent methods

        public static void SetGDPRConsent() => HPlayerPrefs.SetBool("CalsaLio.Privacy.GDPRConsent", true);


        public static void SetAdsConsent( bool consent ) => HPlayerPrefs.SetBool("CalsaLio.Privacy.AdsConsent", consent);

        static bool HasGDPRConsent() => HPlayerPrefs.HasKey("CalsaLio.Privacy.GDPRConsent");

        static bool HasAdsConsent() => HPlayerPrefs.HasKey("CalsaLio.Privacy.AdsConsent");

        /// <summary>
        /// Returns false when no ads choice has been stored yet.
        /// </summary>
        public static bool GetAdsConsent() => HPlayerPrefs.GetBool("CalsaLio.Privacy.AdsConsent", false);

        #endregion

        #endregion
    }
}
