/*
 * Pushes a 2D rigidbody with an impulse of random strength in minForce..maxForce, along a fresh
 * random direction or one drifting from the last push.
 */
using UnityEngine;
using System;

public class AddRandomForce : MonoBehaviour
{
    public float minForce;
    public float maxForce;
    public bool relativeAfter;
    Rigidbody2D rbody;
    Vector2 lastDir;

    void Awake()
    {
        rbody = GetComponent<Rigidbody2D>();
        lastDir = new Vector2(UnityEngine.Random.Range(-1f,1f), UnityEngine.Random.Range(-1f,1f));
    }

    public void ApplyRandomForce()
    {
        if (relativeAfter)
        {
            // Each axis moves at most 0.2 and is clamped to [-1, 1]; the direction is never
            // normalized, so its length also scales the impulse.
            lastDir.x += UnityEngine.Random.Range(-0.2f,0.2f);
            lastDir.y += UnityEngine.Random.Range(-0.2f,0.2f);
            lastDir.x = Mathf.Clamp(lastDir.x, -1f, 1f);
            lastDir.y = Mathf.Clamp(lastDir.y, -1f, 1f);
        }
        else
        {
            lastDir = new Vector2(UnityEngine.Random.Range(-1f,1f), UnityEngine.Random.Range(-1f,1f));   
        }
        float p = UnityEngine.Random.Range(minForce,maxForce);
        rbody.AddForce(p * lastDir, ForceMode2D.Impulse);
    }
}
