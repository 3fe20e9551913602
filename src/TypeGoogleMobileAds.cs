using UnityEngine;

/*
 * Типы рекламы google
 * * * * * * * * * * * */

public enum TypeGoogleMobileAds {
    /// <summary>
    /// Banner is 0 and Interstitial is 1, which matters wherever these values are stored as
    /// numbers.
    /// </summary>
    Banner = 0,     // google рекламы (баннер)
    Interstitial,   // google рекламы (на весь экран)
}
