/*
 * Keeps a separate blob object on this object's position every frame, unparented so it ignores
 * this object's rotation and scale; a player's blob sits 3 units higher.
 */
using UnityEngine;


public class BlobFollow : MonoBehaviour
{

    public bool isPlayer;
    public Transform myTransform;
    public GameObject blob;
    VoxelDamageManager vdm;
    public bool isActive = true;
    // Use this for initialization
    void Start()
    {
        myTransform = gameObject.transform;
        vdm = gameObject.GetComponent<VoxelDamageManager>();
        // Detaching keeps the blob in world space, so only Update decides where it goes.
        blob.transform.parent = null;

    }

    // Update is called once per frame
    void Update()
    {
        if (!isPlayer)
        {
            if (blob != null)
            {

                blob.transform.position = myTransform.position;

            }
        }

        if (isPlayer)
        {
            if (blob != null)
            {

                blob.transform.position = myTransform.position + new Vector3(0, 3, 0);
            }
        }

    }
}
