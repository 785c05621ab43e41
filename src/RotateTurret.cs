/*
 * Each frame turns this object about its vertical axis toward whichever player form is active, but
 * only while that target is within 80 units.
 */
using UnityEngine;

public class RotateTurret : MonoBehaviour
{
    private float shootableDistance = 80f;
    public Transform player;
    public Transform carplayer;
    private Transform playermain;
    public GameObject parent;
    private Vector3 deltaPos = Vector3.zero;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (player.gameObject.activeSelf)
        {
            playermain = player;
        }
        else if (carplayer.gameObject.activeSelf)
        {
            playermain = carplayer;
        }

        // Stays null until the player or car player has been active once, so the turret does
        // nothing before then.
        if (playermain == null)
        {
            return;
        }
        // Uses true distance, not the squared distance that EnemyScript compares.
        if (Vector3.Distance(transform.position, playermain.position) > shootableDistance)
        {
            return;
        }

        deltaPos = playermain.position - transform.position;
        deltaPos = new Vector3(deltaPos.x, 0, deltaPos.z);

        Quaternion rotation = Quaternion.LookRotation(deltaPos, transform.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 20f);

    }

}
