// Stand-in for the Soomla store: it answers unpaid, grants nothing and logs what it is asked.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
    public static class SoomlaCore
    {
        // The ad-removal good stands at index 0.
        public static List<Store.VirtualGood> goods = new List<Store.VirtualGood> { new Store.VirtualGood { ItemId = "remove_ads" } };
    }
}

namespace Soomla.Store
{
    public class VirtualGood
    {
        public string ItemId;
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId) => Debug.Log("Store: " + itemId + " refused, unpaid");
    }

    public static class SoomlaStore
    {
        public static void RestoreTransactions() => Debug.Log("Store: nothing bought, nothing restored");
    }
}
