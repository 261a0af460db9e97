/*
 * Opens the phone's market through Application.OpenURL, at either a publisher's app list or an
 * app's page.
 */
using UnityEngine;

public static class XOpenMarket
{
	public static void OpenPublisherAppList(string publisherName)
	{
		Application.OpenURL("market://search?q=pub:" + publisherName);
	}

	public static void OpenAppPage(string appIdentifier)
	{
		Application.OpenURL("market://details?id=" + appIdentifier);
	}
}
