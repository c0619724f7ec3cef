// Stand-in for the Google Mobile Ads SDK: a banner that prints when it is shown or hidden.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public string _adUnitId;
        public bool _IsShown { get; private set; }

        public BannerView(string adUnitId) { _adUnitId = adUnitId; }

        public void Show()
        {
            if (!_IsShown) Console.WriteLine("[Ads] banner " + _adUnitId + " shown");
            _IsShown = true;
        }

        public void Hide()
        {
            if (_IsShown) Console.WriteLine("[Ads] banner " + _adUnitId + " hidden");
            _IsShown = false;
        }
    }
}
