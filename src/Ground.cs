/*
 * Holds two object references, hidden from the Inspector and set by code.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

    [HideInInspector]
    public GameObject crust;

    [HideInInspector]
    public GameObject ground;
}
