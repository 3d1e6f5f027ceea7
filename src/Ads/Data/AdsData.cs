namespace CalsaLio.Ads.Data {
    public enum AdPlacement { Currency, Death, Restart, Continue }

    public static class AdPlacementExtensions {
        public static bool IsRewarded(this AdPlacement placement) => placement == AdPlacement.Currency || placement == AdPlacement.Continue;

        public static bool IsInterstitial(this AdPlacement placement) => !placement.IsRewarded();
    }

    public enum AdResult { Finished }

    public class AdResultData {
        public AdPlacement placement;
        public AdResult result;
        public string provider;

        public AdResultData(AdPlacement placement, AdResult result, string provider) {
            this.placement = placement;
            this.result = result;
            this.provider = provider;
        }
    }

    public class AdShowData {
        public AdPlacement placement;
        public string provider;

        public AdShowData(AdPlacement placement, string provider) {
            this.placement = placement;
            this.provider = provider;
        }
    }
}
