/*
 * Screen for buying the upgrade. On awake it shows a placeholder price and any earlier upgrade,
 * then starts the store manager with this scene as its listener. Initialization leads to
 * StartService, and activation fills in the real price. The buy and restore buttons start store
 * calls whose results come back through the listener methods, and a success records the donation
 * in OptionManager. The service is stopped when the scene is released.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneDonateManager : XScene<SceneDonateManager>, XSoomlaManager.EventListener
{
	string productIdentifier = TheKingStoreAssets.UPGRADE_PRODUCT_ID;

	protected override void OnAwake()
	{
		base.OnAwake();
		ShowPrice("Connecting to the store");
		// An empty message is shown when no upgrade has been recorded.
		ShowMessage(XSingletonMonoObject<OptionManager>.Instance.donated ? "Upgraded. Thank you!" : "");
		XSingletonMonoObject<XSoomlaManager>.Instance.Initialize(this, new TheKingStoreAssets());
	}

	protected override void OnRelease()
	{
		base.OnRelease();
		XSingletonMonoObject<XSoomlaManager>.Instance.StopService();
	}

	void ShowPrice(string price)
	{
		transform.FindChildRecursively("TextPrice").GetComponentInChildren<Text>().text = "Upgrade : " + price;
	}

	void ShowMessage(string message)
	{
		transform.FindChildRecursively("TextMessage").GetComponentInChildren<Text>().text = message;
	}

	void Upgraded(string message)
	{
		XSingletonMonoObject<OptionManager>.Instance.Donated(true);
		ShowMessage(message);
	}

	#region Buttons
	public void OnButtonBuyClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
		XSingletonMonoObject<XSoomlaManager>.Instance.BuyProduct(productIdentifier);
	}

	public void OnButtonRestoreClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);
		XSingletonMonoObject<XSoomlaManager>.Instance.RestoreTransaction();
	}

	public void OnButtonBackClicked()
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UICancel);
		XSingletonMonoObject<XSceneManager>.Instance.PopScene();
	}

	/// <summary>
	/// The device back button takes the same path as the on-screen Back button.
	/// </summary>
	protected override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();
		OnButtonBackClicked();
	}
	#endregion

	#region XSoomlaManager.EventListener
	public void XSoomlaManager_Event_Initialized()
	{
		XSingletonMonoObject<XSoomlaManager>.Instance.StartService();
	}

	public void XSoomlaManager_Event_ServiceActivated()
	{
		ShowPrice(XSingletonMonoObject<XSoomlaManager>.Instance.GetMarketPriceAndCurrencyOfProduct(productIdentifier));
	}

	public void XSoomlaManager_Event_ServiceDeActivated()
	{
		ShowPrice("The store is closed");
	}

	public void XSoomlaManager_Event_RestoreTransactionFinished()
	{
		// A restore counts as successful only if the store reports a balance above 0 for the
		// product.
		if (XSingletonMonoObject<XSoomlaManager>.Instance.GetItemBalance(productIdentifier) > 0)
		{
			Upgraded("Upgrade restored. Thank you!");
		}
		else
		{
			ShowMessage("No purchase to restore.");
		}
	}

	public void XSoomlaManager_Event_RestoreTransactionFailed()
	{
		ShowMessage("Restore failed.");
	}

	public void XSoomlaManager_Event_BuyProductFinished(string productIdentifier)
	{
		// The product id passed in is not checked, so any finished purchase is treated as the
		// upgrade.
		Upgraded("Upgraded. Thank you!");
	}

	public void XSoomlaManager_Event_BuyProductCanceled(string productIdentifier)
	{
		ShowMessage("Purchase cancelled.");
	}

	public void XSoomlaManager_Event_UnexpectedErrorOccurred(string errorMessage)
	{
		ShowMessage(errorMessage);
	}

	public void XSoomlaManager_Event_BillingNotSupported()
	{
		ShowMessage("Billing is not supported on this device.");
	}
	#endregion
}
