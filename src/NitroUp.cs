/*
 * Passes a super boost request on to the player's PlayerHandler, but only while GameManager.I
 * reports a game running.
 */
using UnityEngine;

public class NitroUp : MonoBehaviour
{

    public float fov;
    public float fovCache;
    public Camera mainCamera;
    public float speed = 100f;
    void Start()
    {

    }

    public void DoSuperBoost()
    {
        if (GameManager.I.inGame)
        {
            GameManager.I.playerObject.GetComponent<PlayerHandler>().DoSuperBoost();
        }

    }
}
