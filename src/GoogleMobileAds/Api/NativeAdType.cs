/*
 * Native ad kinds; CustomTemplate is the only member, with value zero.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    };
}
