/*
 * Keeps item counts and per-unit gold costs in two dictionaries. Init swaps in the caller's
 * instances, so changes made here are shared with whoever holds those dictionaries. BuyItem checks
 * gold against cost times count, then spends the gold through UseItem, which reports the use to
 * GTAController with the remaining count, and grants the items through AddItem.
 */
using System.Collections.Generic;
using System;
using BrivaRix.Analytics;
using BrivaRix.Common.Enum;

namespace BrivaRix.NorteFen
{
    sealed class EconomyController {
        internal Dictionary<ItemIDType, int> ItemDB = new Dictionary<ItemIDType, int>();
        internal Dictionary<ItemIDType, int> ItemCostDB = new Dictionary<ItemIDType, int>();
        internal void Init(Dictionary<ItemIDType, int> itemDB, Dictionary<ItemIDType, int> itemCostDB)
        {
            ItemDB = itemDB;
            ItemCostDB = itemCostDB;
        }

        /// <summary>
        ///添加物品
        /// </summary>
        internal void AddItem(ItemIDType itemType, int count)
        {
            if (ItemDB != null)
            {
                // A missing key is created with the given count, and an existing one is increased.
                if (ItemDB.ContainsKey(itemType))
                    ItemDB[itemType] += count;
                else
                    ItemDB.Add(itemType, count);
            }
        }
        /// <summary>
        /// 使用物品
        /// </summary>
        internal bool UseItem(ItemIDType itemType, int count)
        {
            // A missing item or a short balance returns false and changes nothing. Using exactly
            // the held amount is allowed and leaves 0.
            if (ItemDB != null && ItemDB.ContainsKey(itemType) && ItemDB[itemType] >= count)
            {
                ItemDB[itemType] -= count;
                GTAController.GTAUsedItemEvent(((int)itemType).ToString(), count, ItemCount(itemType));
                return true;
            }
            return false;
        }
        /// <summary>
        ///购买物品
        /// </summary>
        internal bool BuyItem(ItemIDType itemType, int count)
        {
            // Gold cannot be bought with gold. That case, and an item with no cost entry, both
            // throw instead of returning false.
            if (itemType != ItemIDType.Gold)
            {
                if (ItemCostDB != null && ItemCostDB.ContainsKey(itemType))
                {
                    // Example: a cost of 50 times a count of 3 needs 150 gold; with 200 held, 50
                    // gold remains and the item count rises by 3.
                    int consumeCount = ItemCostDB[itemType] * count;
                    if (ItemCount(ItemIDType.Gold) >= consumeCount)
                    {
                        // The result of UseItem is not checked because the balance was confirmed
                        // just above.
                        UseItem(ItemIDType.Gold, consumeCount);
                        AddItem(itemType, count);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    throw new Exception("item cost not found");
                }
            }
            else
            {
                throw new Exception("item cost not found");
            }
        }
        /// <summary>
        /// 获取物品数量
        /// </summary>
        internal int ItemCount(ItemIDType itemType)
        {
            if (ItemDB != null && ItemDB.ContainsKey(itemType))
                return ItemDB[itemType];
            return 0;
        }
    }
}
