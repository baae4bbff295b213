/*
 * Declares a component with no members, so attaching it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerCustomEvents : MonoBehaviour
{

}
