// Stand-in for the ConsoliAds ad service: it shows no ad; each call prints a line naming itself and its arguments.
using System;

public class ConsoliAds
{
	public static readonly ConsoliAds Instance = new ConsoliAds();

	public bool admobBanner;
	public bool hideAds;

	public void ShowAd(int sceneIndex)
	{
		Console.WriteLine("ad: ShowAd(" + sceneIndex + ")");
	}

	public void HideBanner()
	{
		Console.WriteLine("ad: HideBanner()");
	}

	public void LogScreen(string screen)
	{
		Console.WriteLine("ad: LogScreen(" + screen + ")");
	}

	public void LogEvent(string category, string action, string label, int value)
	{
		Console.WriteLine("ad: LogEvent(" + category + ", " + action + ", " + label + ", " + value + ")");
	}
}
