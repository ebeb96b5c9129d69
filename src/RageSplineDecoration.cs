/*
 * Edit-mode component whose Build method assigns a given mesh as the shared mesh of its
 * MeshFilter.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class RageSplineDecoration : MonoBehaviour {

  public float offsetInNormal = 0.0f;
  public int numSamplings = 20;

  public void Build(Mesh mesh){
    MeshFilter mf = GetComponent<MeshFilter>();

    mf.sharedMesh = mesh;
  }
}
