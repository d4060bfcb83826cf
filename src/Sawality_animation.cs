/*
 * Forwards StartSpawnBlood to the Sawality on the parent, which must have one.
 */
using UnityEngine;

public class Sawality_animation : MonoBehaviour
{
    public void StartSpawnBlood()
    {
        transform.parent.GetComponent<Sawality>().StartSpawnBlood();
    }
}
