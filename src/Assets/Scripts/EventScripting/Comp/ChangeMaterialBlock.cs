/*
 * Eases a float property of a Material from its current value to toAmount over duration seconds,
 * one step per Play call. Once the step count completes, it enables the bus's clear flag.
 */
using UnityEngine;

public class ChangeMaterialBlock : PlayComp
{

    public Material material;
    public string floatBlock;
    public float toAmount;
    public float duration;
    private float timer;
    private float startN;
    private bool setStart;

    public ChangeMaterialBlock()
    {

    }


    public override void Execute(EventBusType eb){

        processType = 2; // default process type for ChangeMaterialBlock
        timer = 0;
        setStart = false;
        EventCreator.CreateEvent(this, eb);
    }

    public override void Play()
    {
        if(!setStart)
        {
            setStart = true;
            startN = material.GetFloat(floatBlock);
        }
        // timer advances by deltaTime/duration each step, for example about 0.0083 per frame for a
        // duration of 2 at 60 fps. Mathf.Lerp clamps timer, so overshooting 1 still yields exactly
        // toAmount.
        timer += (1.0f / duration) * Time.deltaTime;
        material.SetFloat(floatBlock, Mathf.Lerp(startN, toAmount, timer));
        if(timer > 1)
        {
            connectBus.EnableClearFlag();
        }
    }

}
