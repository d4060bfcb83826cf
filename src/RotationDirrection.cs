/*
 * Adds no behavior; its only method, Start, has an empty body.
 */
using UnityEngine;

public class RotationDirrection : MonoBehaviour {
    void Start() { }
}
