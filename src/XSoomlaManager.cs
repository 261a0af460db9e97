/*
 * Wraps the Soomla store. It subscribes to store events on awake, initializes the store with given
 * assets, and starts or stops the billing service. It also runs purchase, restore, balance and
 * consume requests. A single processingJob flag serializes work: each request sets it. Initialize,
 * a failed BuyProduct or a CallEventListenerNextFrame coroutine clears it, and the coroutine does
 * so one frame after a Soomla callback, just before the listener runs. Most requests are refused
 * unless the store is initialized, the service is active and no job is pending. A stop that
 * arrives mid-job is deferred until OnUpdate sees the flag clear.
 */
using Soomla;
using Soomla.Store;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XSoomlaManager : XSingletonMonoObject<XSoomlaManager>
{
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    private EventListener eventListener  = null;
    /// <summary>
    /// Once the store reports initialized, later Initialize calls keep these assets instead of the
    /// new ones.
    /// </summary>
    private IStoreAssets storeAsset = null;
    /// <summary>
    /// Set when StopService arrives while a job is pending. OnUpdate carries out the stop once
    /// processingJob clears.
    /// </summary>
    private bool stopServiceReserved = false;

    /// <summary>
    /// Methods are invoked one frame after the matching Soomla event through
    /// CallEventListenerNextFrame, not inside Soomla's own callback.
    /// </summary>
    public interface EventListener
    {
        void XSoomlaManager_Event_Initialized                           ();
        void XSoomlaManager_Event_ServiceActivated                      ();
        void XSoomlaManager_Event_ServiceDeActivated                    ();

        void XSoomlaManager_Event_RestoreTransactionFinished            ();
        void XSoomlaManager_Event_RestoreTransactionFailed              ();

        void XSoomlaManager_Event_BuyProductFinished                    (string productIdentifier);
        void XSoomlaManager_Event_BuyProductCanceled                    (string productIdentifier);

        void XSoomlaManager_Event_UnexpectedErrorOccurred               (string errorMessage);
        void XSoomlaManager_Event_BillingNotSupported                   ();
    }

    public bool     initialized                     { get; private set; }
    /// <summary>
    /// Stored by BuyProduct because the purchase callbacks report this id, not the item they
    /// receive.
    /// </summary>
    public string   productIdentifierProcessed      { get; private set; }

    public bool     serviceIsActive                 { get; private set; }
    public bool     processingJob                   { get; private set; }
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    void RegisterEventListener(EventListener eventListener)
    {
        this.eventListener = eventListener;
    }
    /// <summary>
    /// Sets the listener and clears the stop, service and job flags on every call, so
    /// re-initializing also drops a deferred stop. Soomla events are subscribed only in OnAwake, so
    /// the initialized callback is handled only if that has already run.
    /// </summary>
    public void Initialize<T>(EventListener eventListener , T storeAsset) where T : IStoreAssets
    {
        RegisterEventListener(eventListener);
        stopServiceReserved = false;
        serviceIsActive     = false;
        processingJob       = false;

        // initialized becomes true only in onSoomlaStoreInitialized, so until then each call
        // replaces the stored assets.
        if(true == initialized)
        {
            //dont do anything
        }
        else
        {
            this.storeAsset     = (IStoreAssets)storeAsset;
        }

        InitializeSoomla( this.storeAsset );
    }
    protected override void OnAwake()
    {
        base.OnAwake();

        // Requests stay blocked from wake-up until Initialize clears the flag.
        processingJob = true;
        RegisterSoomlaEventListener();
    }
    protected override void OnStart()
    {
        base.OnStart();

    }
    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Performs the deferred stop on the first update after the pending job's callback has
        // cleared processingJob.
        if (stopServiceReserved == true && processingJob == false)
        {
            stopServiceReserved = false;
            StopService();
        }
    }
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    void RegisterSoomlaEventListener()
    {
        StoreEvents.OnSoomlaStoreInitialized                    += onSoomlaStoreInitialized;
        StoreEvents.OnMarketPurchase                            += OnMarketPurchase;
        StoreEvents.OnMarketPurchaseCancelled                   += OnMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError                      += onUnexpectedStoreError;
        StoreEvents.OnRestoreTransactionsFinished               += OnRestoreTransactionsFinished;
        StoreEvents.OnBillingNotSupported                       += OnBillingNotSupported;
        StoreEvents.OnIabServiceStarted                         += OnIabServiceStarted;
        StoreEvents.OnIabServiceStopped                         += OnIabServiceStopped;
    }
    void InitializeSoomla<T>(T storeAsset) where T : IStoreAssets
    {
        // The repeat path goes through CallEventListenerNextFrame just like a real event, so
        // processingJob is cleared and the listener is called on the next frame.
        if(initialized == false)
        {
            SoomlaStore.Initialize((IStoreAssets)storeAsset);
        }
        else
        {
            //If , Soomla Is Already Initialized. No Event Is  Called. SO , we Have to call the Initialized Event Manually.
            StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_Initialized));
        }
    }
    public bool RequestingJobIsPossible()
    {
        if(initialized == true && serviceIsActive == true && processingJob == false)
        {
            return true;
        }
        return false;
    }
    public void StartService()
    {
        // OnIabServiceStarted sets serviceIsActive, and when a listener is registered its
        // coroutine clears processingJob.
        if (initialized != true || serviceIsActive == true || processingJob == true) return;

        processingJob = true;
        SoomlaStore.StartIabServiceInBg();
    }
    public void StopService()
    {
        {
            // If the service is active and idle, it stops now. If it is active but busy, the stop
            // is deferred to OnUpdate. If it is not initialized or not active, it is only marked
            // inactive. The listener is dropped in each case, so ServiceDeActivated does not reach
            // it.
            if (initialized == true && serviceIsActive == true)
            {
                if(processingJob == false)
                {
                    processingJob = true;
                    eventListener = null;
                    SoomlaStore.StopIabServiceInBg();
                }
                else
                {
                    stopServiceReserved = true;
                    eventListener = null;
                }
            }
            else
            {
                serviceIsActive = false;
                eventListener = null;
            }
        }
    }
    public void RestoreTransaction()
    {
        if (RequestingJobIsPossible() != true) return;

        // Cleared by the next-frame coroutine that follows OnRestoreTransactionsFinished.
        processingJob = true;
        SoomlaStore.RestoreTransactions();
    }
    public void ConsumeItem(string productIdentifier)
    {
        // Consumes the whole balance. While requests are refused, the balance reads 0 and nothing
        // is taken.
        ConsumeItem(productIdentifier , GetItemBalance(productIdentifier));
    }
    public void ConsumeItem(string productIdentifier , int amount)
    {
        // Clamps the amount to the current balance, e.g. amount 5 with balance 3 takes 3. Zero or
        // negative amounts take nothing.
        if (amount > GetItemBalance(productIdentifier)) amount = GetItemBalance(productIdentifier);
        if(amount > 0)
        {
            StoreInventory.TakeItem(productIdentifier , amount );
        }
    }
    public void ConsumeItem()
    {
        // Calls ConsumeItem once for each good in the stored assets, emptying each positive
        // balance.
        VirtualGood[] arrVirtualGoods = storeAsset.GetGoods();
        foreach (VirtualGood virtualGoods in arrVirtualGoods)
        {
            ConsumeItem(virtualGoods.ItemId);
        }
    }
    public int GetItemBalance(string productIdentifier)
    {
        if (RequestingJobIsPossible() != true) return 0;

        return StoreInventory.GetItemBalance(productIdentifier);
    }
    public MarketItem GetMarketItemOfProduct(string productIdentifier)
    {
        if (RequestingJobIsPossible() != true) return null;

        // Looks the item up by market product id and reads the market item from its purchase type.
        var purchasableItem = StoreInfo.GetPurchasableItemWithProductId(productIdentifier);
        return (purchasableItem.PurchaseType as PurchaseWithMarket).MarketItem;
    }
    public string GetMarketPriceAndCurrencyOfProduct(string productIdentifier)
    {
        if (RequestingJobIsPossible() != true) return null;

        return GetMarketItemOfProduct(productIdentifier).MarketPriceAndCurrency;
    }
    public void BuyProduct(string productIdentifier)
    {
        if (RequestingJobIsPossible() != true) return;

        try
        {
            Debug.Log("productID : " + productIdentifier);
            // The flag and product id are set before BuyItem, so callbacks raised by the purchase
            // see them. On an exception the flag is cleared at once and the error is reported next
            // frame.
            processingJob = true;
            productIdentifierProcessed = productIdentifier;
            StoreInventory.BuyItem(productIdentifier);
        }
        catch (Exception e)
        {
            processingJob = false;
            Debug.Log("Exception : " + e.Message);

            StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_UnexpectedErrorOccurred, e.Message));
        }
    }
    public bool BoughtAnyProduct()
    {
        // Returns true as soon as one good has a positive balance. It also returns false while
        // requests are refused, since balances then read 0.
        VirtualGood[] arrVirtualGoods = storeAsset.GetGoods();
        foreach(VirtualGood virtualGoods in arrVirtualGoods)
        {
            if(0 < GetItemBalance(virtualGoods.ItemId))
            {
                return true;
            }
        }
        return false;
    }
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    public void OnBillingNotSupported ()
    {
        Debug.Log("OnBillingNotSupported");

        // Every callback below first logs and updates its own state, then returns without a
        // listener, leaving processingJob as it is. Otherwise it schedules the listener for the
        // next frame.
        if (eventListener == null) return;

        StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_BillingNotSupported));
    }
    public void OnMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload)
    {
        Debug.Log("OnMarketPurchase success " + productIdentifierProcessed );

        if (eventListener == null) return;

        // Passes the id stored by BuyProduct rather than pvi.
        StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_BuyProductFinished , productIdentifierProcessed));
    }
    public void OnMarketPurchaseCancelled  (PurchasableVirtualItem pvi)
    {
        Debug.Log("OnMarketPurchase cancelled " + productIdentifierProcessed);

        if (eventListener == null) return;

        StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_BuyProductCanceled, productIdentifierProcessed));
    }
    public void onSoomlaStoreInitialized ()
    {
        Debug.Log ("XSoomlaManager , onSoomlaStoreInitialized ");

        // Set before the listener check, so the store counts as initialized even with no listener.
        initialized = true;

        if (eventListener == null) return;

        StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_Initialized));
    }
    public void OnRestoreTransactionsFinished (bool success)
    {
        Debug.Log("XSoomlaManager , OnRestoreTransactionsFinished : " + success);

        if (eventListener == null) return;

        if (success == true)
        {
            StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_RestoreTransactionFinished));
        }
        else
        {
            StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_RestoreTransactionFailed));
        }
    }
    public void OnIabServiceStarted ()
    {
        Debug.Log ("XSoomlaManager , OnIabServiceStarted ");

        // Updated before the listener check, so RequestingJobIsPossible reflects the service even
        // with no listener.
        serviceIsActive = true;

        if (eventListener == null) return;

        StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_ServiceActivated));
    }
    public void OnIabServiceStopped ()
    {
        Debug.Log ("XSoomlaManager , OnIabServiceStopped ");

        // Cleared regardless of the listener, which StopService has already dropped on every path.
        serviceIsActive = false;

        if (eventListener == null) return;

        StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_ServiceDeActivated));
    }
    public void onUnexpectedStoreError (int errorCode)
    {
        SoomlaUtils.LogError("ExampleEventHandler", "error with code: " + errorCode);

        if (eventListener == null) return;

        // The integer code is turned into message text and sent through the string overload.
        StartCoroutine(CallEventListenerNextFrame(eventListener.XSoomlaManager_Event_UnexpectedErrorOccurred, "Unexpected error, code : " + errorCode));
        
    }

    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    delegate void EventHandlerWithNoParameter();
    delegate void EventHandlerWithParameterInteger(int parameter1);
    delegate void EventHandlerWithParameterString(string parameter1);

    /// <summary>
    /// yield return null waits one frame. processingJob is cleared before the handler runs, so the
    /// handler can issue its next request at once.
    /// </summary>
    IEnumerator CallEventListenerNextFrame(EventHandlerWithNoParameter eventHandler)
    {
        yield return null;
        processingJob = false;
        eventHandler();
    }
    IEnumerator CallEventListenerNextFrame(EventHandlerWithParameterString eventHandler, string parameter)
    {
        yield return null;
        processingJob = false;
        eventHandler(parameter);
    }
    IEnumerator CallEventListenerNextFrame(EventHandlerWithParameterInteger eventHandler, int parameter)
    {
        yield return null;
        processingJob = false;
        eventHandler(parameter);
    }
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
}
