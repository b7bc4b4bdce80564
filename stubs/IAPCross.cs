// Stand-in for the IAPCross in-app billing plugin (Google Play). Nothing can be paid here: it
// answers unpaid, and only a test's own call marks a product as subscribed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IAPC.Android.Util
{
    public class IAPCrossResult
    {
        public bool IsSuccess { get; private set; }
        public IAPCrossResult(bool isSuccess) { IsSuccess = isSuccess; }
    }

    public class Purchase
    {
        public string ProductId { get; private set; }
        public Purchase(string productId) { ProductId = productId; }
    }
}

namespace IAPC.Android.Core
{
    using IAPC.Android.Util;

    public class IAPCross
    {
        public static readonly IAPCross Instance = new IAPCross();
        private readonly HashSet<string> subscribed = new HashSet<string>();
        public bool IsConnected { get; private set; }
        public event Action<IAPCrossResult, Util.Purchase> OnPurchaseCompleteEvent;
        public event Action<IAPCrossResult, Util.Purchase> OnConsumeCompleteEvent;

        public void Connect(string[] productIds, string publicKey)
        {
            IsConnected = true;
        }

        public void LoadInventory()
        {
        }

        public bool IsProductSubscribed(string productId)
        {
            return subscribed.Contains(productId);
        }

        /// <summary>
        /// Subscribe and Purchase fail at once through OnPurchaseCompleteEvent and open no store
        /// flow, so the product stays unsubscribed.
        /// </summary>
        public void Subscribe(string productId, string developerPayload)
        {
            Refuse(productId);
        }

        public void Purchase(string productId, string developerPayload)
        {
            Refuse(productId);
        }

        public void Consume(string productId)
        {
            if (OnConsumeCompleteEvent != null) OnConsumeCompleteEvent(new IAPCrossResult(false), new Util.Purchase(productId));
        }

        // For tests only: marks or clears a subscription, as a paid store account would.
        public void TestSetSubscribed(string productId, bool isSubscribed)
        {
            if (isSubscribed) subscribed.Add(productId); else subscribed.Remove(productId);
        }

        private void Refuse(string productId)
        {
            Debug.Log("billing: " + productId + " is not paid");
            if (OnPurchaseCompleteEvent != null) OnPurchaseCompleteEvent(new IAPCrossResult(false), new Util.Purchase(productId));
        }
    }
}
