/*
 * A serializable list of string/int pairs, used to snapshot an inventory as item name and amount.
 * Entries keep inventory order, and duplicates are stored as separate pairs rather than merged.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class KeyIntegerCollection
{
	public List<KeyInteger> collection;

	public KeyIntegerCollection()
	{
		collection = new List< KeyInteger>();
	}

	public static KeyIntegerCollection GetKeyIntegerCollection(Inventory inventory)
	{
		KeyIntegerCollection col = new KeyIntegerCollection();

		for(int i = 0; i < inventory.items.Count; i++)
		{
			// The key is the name of the ItemScriptable asset.
			col.AddKeyInteger(inventory.items[i].itemScriptable.name, inventory.items[i].amount);
		}

		return col;
	}

	public void AddKeyInteger(string key, int integer)
	{
		KeyInteger ki = new KeyInteger();
		ki.key = key;
		ki.integer = integer;

		collection.Add(ki);
	}
}

[Serializable]
public class KeyInteger
{
	public string key;
	public int integer;

	public KeyInteger()
	{
		key = string.Empty;
		integer = 0;
	}

}
