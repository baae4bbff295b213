/*
 * Instantiates one layout prefab chosen by the main camera's aspect ratio, either on Start or
 * whenever Spawn is called.
 */
using UnityEngine;

public class PlatformSpecificSpawner : MonoBehaviour
{
    public bool spawnOnStart = false;
    public GameObject desktop32;
    public GameObject mobile169;
    public GameObject mobile43;
    public GameObject mobileiosx;

    // Start is called before the first frame update
    void Start()
    {
        if (spawnOnStart)
        {
            Spawn();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Spawn()
    {
        float aspectCalc = Camera.main.aspect;

        // Above 2 picks mobileiosx; above 1.56 (16:9 ≈ 1.78) picks mobile169; narrower screens
        // such as 4:3 ≈ 1.33 get mobile43.
        if (aspectCalc > 2f)
        {
            Instantiate(mobileiosx);
        }
        else if (aspectCalc > 1.56f)
        {
            Instantiate(mobile169);
        }
        else
        {
            Instantiate(mobile43);
        }
    }
}
