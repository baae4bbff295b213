/*
 * Asset that holds an NPC's idle sprite frames for each of four facings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Npc Data", menuName = "Data/Npc")]
public class NpcData : ScriptableObject
{
    public Sprite[] idleUp;
    public Sprite[] idleDown;
    public Sprite[] idleLeft;
    public Sprite[] idleRight;
}
