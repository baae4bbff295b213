/*
 * Instantiates prefab at location's position, keeping the prefab's own rotation rather than
 * location's rotation.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class SpawnObject : MonoBehaviour
{
    public GameObject prefab;
    public Transform location;


    public void SpawnNow()
    {
        Instantiate(prefab, location.position, prefab.transform.rotation);
    }
}
