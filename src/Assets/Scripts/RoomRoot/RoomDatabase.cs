/*
 * Stores per-scene records of a name and two integer pads in an asset. GetRoom returns the first
 * record whose sceneName equals the given name exactly, or null if none does. GetNewRoom builds a
 * record from its three values.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Roomdb", menuName = "db/roomdb")]
public class RoomDb : ScriptableObject
{
    [SerializeField]
    public List<DbRoomContainer> rooms;

    public DbRoomContainer GetRoom(string rname)
    {
        for ( int i=0; i < rooms.Count; i ++ )
        {
            if ( rooms[i].sceneName.Equals(rname))
            {
                return rooms[i];
            }
        }
        return null;
    }
}

[System.Serializable]
public class DbRoomContainer
{
    [SerializeField]
    public string sceneName;
    [SerializeField]
    public int padX;
    [SerializeField]
    public int padY;

    public static DbRoomContainer GetNewRoom(string _name, int _x, int _y)
    {
        return new DbRoomContainer
        {
            sceneName = _name,
            padX = _x,
            padY = _y
        };
    }
}
