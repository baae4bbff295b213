/*
 * Runs the PlayComp chain on logicSource, either with a null bus or on its own ParallelEventBus
 * registered with CoreM.eventBus. Restart can be called more than once. In parallel mode it first
 * removes the previous bus, then builds a new one that carries this object and the loop flag.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class AutoRunner : MonoBehaviour
{

    public GameObject logicSource;

    public bool parallel;
    public bool playOnStart;
    public bool loop;

    private ParallelEventBus parallelEventBus;
    

    // Start is called before the first frame update
    void Start()
    {
        if(playOnStart)
        {
            Restart();
        }   
    }

    public void Restart()
    {
        
        if(parallel)
        {
            if(parallelEventBus != null)
            {
                CoreM.eventBus.RemoveParallelEventBus(parallelEventBus);
            }
            parallelEventBus = new ParallelEventBus();
            parallelEventBus.connectGO = gameObject; // set to self
            parallelEventBus.loop = loop;

            PlayComp.ExecuteChain(logicSource, parallelEventBus);
            // attach routine
            CoreM.eventBus.AddNewParallelEventBus(parallelEventBus);
        }else{
            PlayComp.ExecuteChain(logicSource, null);
        }
    }

    /// <summary>
    /// PauseBus and ResumeBus need a live bus. parallelEventBus is null in non-parallel mode,
    /// before the first Restart, and after StopBus.
    /// </summary>
    public void PauseBus(){
        parallelEventBus.paused = true;
    }

    public void ResumeBus(){
        parallelEventBus.paused = false;
    }

    private void OnDestroy(){
        if(parallel)
        {
            CoreM.eventBus.RemoveParallelEventBus(parallelEventBus);
            parallelEventBus = null;
        }
    }

    public void StopBus()
    {
        if(parallel)
        {
            CoreM.eventBus.RemoveParallelEventBus(parallelEventBus);
            parallelEventBus = null;
        }
    }

}
