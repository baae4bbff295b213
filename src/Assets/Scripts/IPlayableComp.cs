/*
 * Contract for components that run their script on one parameterless call.
 */
using UnityEngine;

public interface IPlayableComp
{
    void PlayScript();
}
