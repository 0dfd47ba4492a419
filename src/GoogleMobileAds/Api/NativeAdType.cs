/*
 * Native ad kinds; only a custom template kind, numbered zero.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
