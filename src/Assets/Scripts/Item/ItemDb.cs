/*
 * Defines editor-created item assets: ItemScriptable holds one item's id, display text, sprite and
 * flags, and ItemCollectionScriptable groups a list of them.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="ItemCollection", menuName = "Item/ItemCollection")]
public class ItemCollectionScriptable : ScriptableObject
{
    public List<ItemScriptable> items;
}

[CreateAssetMenu(fileName = "Item", menuName = "Item")]
public class ItemScriptable : ScriptableObject
{
    public int itemId;
    public string displayName;
    public string description;
    public Sprite displayImage;
    public bool droppable;
    public bool usable;
}
