/*
 * Declares a callback type that receives a single string message.
 */
using GoogleMobileAds.Api;

public delegate void AdMobManagerEvent(string message);
