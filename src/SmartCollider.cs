/*
 * One second after start, picks a child of chunkContainer (the second when isFront, otherwise the
 * first) and gives its mesh to this object's MeshCollider.
 */
using UnityEngine;
using System.Collections;

public class SmartCollider : MonoBehaviour {
	
	public GameObject chunkContainer;
	public GameObject activeChunk;
	private MeshCollider mCollider;
	public bool isFront;

	// Use this for initialization
	void Start () {
		mCollider = gameObject.GetComponent<MeshCollider>();
		StartCoroutine(SetUpMeshData());
	}
	
	IEnumerator SetUpMeshData(){
		yield return new WaitForSeconds(1.0f);
		int i = 1;
		foreach (Transform t in chunkContainer.transform) 
		{
			if (isFront && i == 2) 
			{
				activeChunk = t.gameObject;
			} 
			if (i == 1 && !isFront) 
			{
				activeChunk = t.gameObject;
			}
			i++;
		}
		var mf = activeChunk.GetComponent<MeshFilter>();
		// Clearing sharedMesh before assigning it again makes the collider take up the mesh and
		// its recalculated bounds, even when the reference is unchanged.
		mCollider.sharedMesh = null;
		mf.sharedMesh.RecalculateBounds ();
		mCollider.sharedMesh = mf.sharedMesh;
	}
}
