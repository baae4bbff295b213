/*
 * Keeps the player's items as stacked slots. Inventory holds one slot per distinct item asset with
 * a count, and ItemManager, registered on CoreM, wraps it with one-at-a-time add and remove calls.
 * The held item is the slot at inventoryIndex. Every lookup goes through HasItem, which matches by
 * reference, so two different assets never share a slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemManager : MonoBehaviour
{
    public Inventory inventory;
    public ItemScriptable ItemInHand
    {
        get { return inventory.itemPicked; }
    }

    private void Awake()
    {
        // Registered in Awake so other components can reach it through CoreM.keyItemInv from their
        // Start onward.
        CoreM.keyItemInv = this;
    }

    public List<string> GetItemNames()
    {
        List<string> itemNames = new List<string>();
        for (int i = 0; i < inventory.items.Count; i++)
        {
            // Uses each asset's object name, not displayName, in slot order.
            itemNames.Add(inventory.items[i].itemScriptable.name);
        }
        return itemNames;
    }

    public bool HasKeyItem(ItemScriptable keyItem)
    {
        int index = -1;
        return inventory.HasItem(keyItem, out index);
    }

    public void RemoveItem(ItemScriptable keyItem)
    {
        inventory.RemoveAmount(keyItem, 1);
    }

    public void RemoveItemFromHand()
    {
        if (inventory.itemPicked != null)
        {
            inventory.RemoveAmount(ItemInHand, 1);
        }
    }

    public void AddItem(ItemScriptable keyItem)
    {
        inventory.Append(keyItem, 1);
    }



    public void DropItem()
    {
    }
}

[System.Serializable]
public class Inventory
{
    public List<InventorySlot> items;
    public int inventoryIndex;

    /// <summary>
    /// Null when inventoryIndex is outside the slot list, for example after the last slot is
    /// removed.
    /// </summary>
    public ItemScriptable itemPicked
    {
        get {

            if ( inventoryIndex < 0 || inventoryIndex >= items.Count)
            {
                return null; }
            return items[inventoryIndex].itemScriptable; }
    }
    /// <summary>
    /// Adds to an existing slot's count if the item is already held; otherwise it opens a new slot
    /// at the end.
    /// </summary>
    public void Append(ItemScriptable item, int amount = 1)
    {
        int index = -1;
        if ( HasItem(item, out index))
        {
            items[index].amount += amount;
        } else
        {
            AddNew(item, amount);
        }
    }

    void AddNew(ItemScriptable item, int amount = 1)
    {
        InventorySlot slot = new InventorySlot();
        slot.itemScriptable = item;
        slot.amount = amount;
        items.Add(slot);
    }

    public bool HasItem(ItemScriptable item, out int indexM)
    {
        indexM = -1;
        for ( int i=0; i< items.Count; i ++ )
        {
            if ( items[i].itemScriptable == item )
            {
                indexM = i;
                return true;
            }
        }
        return false;
    }

    public void RemoveAmount(ItemScriptable item, int amount)
    {
        int index = -1;
        if ( HasItem(item, out index))
        {
            // Example: a slot with 3 drops to 2 after removing 1, while a slot with 1 drops to 0
            // and is removed, shifting later slots down one index. Items that have no slot are
            // ignored.
            items[index].amount -= amount;
            if ( items[index].amount <= 0 )
            {
                items.RemoveAt(index);
            }
        }
    }

    public void RemoveAll(ItemScriptable item)
    {
        int index = -1;
        if (HasItem(item, out index))
        {
            items.RemoveAt(index);
        }
    }

    public int CountOf(ItemScriptable item)
    {
        int index = -1;
        if ( HasItem(item, out index))
        {
            return items[index].amount;
        }
        // Returns -1, not 0, when the item has no slot.
        return -1;
    }

    public void LoadFromCollection(KeyIntegerCollection kic)
    {
        // Replaces the whole list. Each key is loaded from Resources under Item/ and appended, so
        // repeated keys merge into one slot.
        inventoryIndex = 0;
        items = new List<InventorySlot>();
        for ( int i = 0; i < kic.collection.Count; i ++)
        {
            ItemScriptable item = Resources.Load<ItemScriptable>(string.Format("Item/{0}", kic.collection[i].key));
            Append(item, kic.collection[i].integer);
        }
    }
}

[System.Serializable]
public class InventorySlot
{
    public ItemScriptable itemScriptable;
    public int amount;

    public void RemoveAmount(int _a)
    {
        // Only changes the count; unlike Inventory.RemoveAmount, it never removes the slot.
        amount -= _a;
    }
}
