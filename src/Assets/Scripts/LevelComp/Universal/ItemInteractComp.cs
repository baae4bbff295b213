/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class ItemInteractComp : MonoBehaviour
{

}
