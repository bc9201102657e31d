// A plain stand-in for HeyZap's interstitial ads: no ad is fetched or shown. show() only counts and
// prints that an interstitial would show, so the host can report it.
using System;

public class HZInterstitialAd
{
	public static int shown;

	public static void show(string tag)
	{
		shown++;
		Console.WriteLine("interstitial shown");
	}
}
