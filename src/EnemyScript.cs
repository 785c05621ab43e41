/*
 * Drives a navmesh enemy robot that walks toward whichever player form is active, turns to face it
 * and fires bullet bursts when close. Each Update aims and shoots using the range and attack flags
 * left by the previous frame, then recomputes those flags from squared distance and moves or halts
 * the agent. ApplyDamage rescales the health bars and calls OnDeath once, which updates the
 * LevelManager, swaps ambient objects, strips physics and removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyScript : MonoBehaviour {

    public bool isdead;
    public float health = 100;
    public bool isInRange;

    public GameObject GpBg, Ambiance, War, bullet;
    /// <summary>
    /// Filled in Start with the two children of the enemyhealth object; both are scaled in x by
    /// health/100.
    /// </summary>
    public Transform[] enemyhealtsprite=new Transform[2];
    public GameObject robot;

    public Transform player;
    public Transform carplayer;
    private Transform playermain;
    private Transform myTransform;
    public AudioSource myaudio;

    private float lastRestTime;
    private float shootingTime;
    private float lastShootTime;
    private bool restFlag = false;

    public float rndRange = 3f;
    public float shootInterval = 0.5f;
    public float shootDuringTime = 1f; //Повышение или понижение делает стрельбу более яросной и вялой соответственно.
    public float shootRestTime = 2f;

    public Transform BulletPos;
    private Animation MyAnim;
    public NavMeshAgent nav;
    public float maxRange;
    private Vector3 playerPos;
    private float playerPoint;
    public float shootableDistance = 80f;

    /// <summary>
    /// This enemy's own flag; Start resets it to false.
    /// </summary>
    public bool attack = false;

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        enemyhealtsprite[0] = transform.FindChild("enemyhealth").GetChild(0);
        enemyhealtsprite[1] = transform.FindChild("enemyhealth").GetChild(1);
        myaudio = GetComponent<AudioSource>();
        BulletPos = transform.FindChild("Turret").FindChild("bulletPos");
        MyAnim = robot.GetComponent<Animation>();
        // Update compares this with squared distance, so 1000 means the enemy starts attacking
        // within about 31.6 units.
        shootableDistance = 1000;
        attack = false;
        nav = GetComponent<NavMeshAgent>();
        nav.speed = 6.0f;
        if (!MyAnim.IsPlaying("idle_2"))
        {
            MyAnim.Play("idle_2");
        }
    }

    // Update is called once per frame
    void Update()
    {


        if (!isdead)
        {
            // The on-foot player wins when both are active; if neither is, playermain keeps its
            // previous target.
            if (player.gameObject.activeSelf)
            {
                playermain = player;
            }
            else if (carplayer.gameObject.activeSelf)
            {
                playermain = carplayer;
            }
            if (isInRange)
            {
                Vector3 relativePos = playermain.position - transform.position;
                // Flattening y keeps the turn to yaw only; Slerp with deltaTime*20 closes about a
                // third of the gap per frame at 60 fps.
                relativePos = new Vector3(relativePos.x, 0, relativePos.z);
                Quaternion rotation = Quaternion.LookRotation(relativePos, transform.up);
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 20f);
                if (attack)
                {
                   
                    // Burst cycle: fire for shootDuringTime, then rest for shootRestTime; with
                    // defaults that is a shot every 0.5 s for 1 s, then 2 s of silence.
                    if (Time.time - lastRestTime > shootRestTime && restFlag) {
                        restFlag = false;
                        shootingTime = Time.time;
                    } else if (Time.time - shootingTime > shootDuringTime && !restFlag) {
                        restFlag = true;
                        lastRestTime = Time.time;
                    }
                    if (!restFlag && Time.time - lastShootTime > shootInterval) {
                        lastShootTime = Time.time;
                        if (!MyAnim.IsPlaying("super_shot"))
                        {
                            MyAnim.Play("super_shot");
                        }
                        // Aims 2 units above the target's pivot and adds a random offset inside a
                        // sphere of radius rndRange to spread the shots.
                        Quaternion aimRotation = Quaternion.LookRotation(playermain.position + new Vector3(0, 2, 0) - BulletPos.position + Random.insideUnitSphere * rndRange);
                        Instantiate(bullet, BulletPos.position, aimRotation);
                    }
                }
            }

                playerPos = playermain.position - transform.position;
                playerPoint = playerPos.magnitude;
                // maxRange is compared with squared distance, so it must hold the square of the
                // intended range.
                if (playerPos.sqrMagnitude < maxRange) {
                    isInRange = true;
                // Reads attack as left by the previous frame, since it is only updated further
                // down.
                if (!attack)
                {
                    nav.Resume();
                    nav.SetDestination(playermain.position);
                    if (!MyAnim.IsPlaying("walk"))
                    {
                        MyAnim.Play("walk");
                    }
                }
                else
                {
                    nav.Stop();
                }

                    if (playerPos.sqrMagnitude < shootableDistance) {
                        attack = true;
                        
                    } else {
                        attack = false;
                        if (!MyAnim.IsPlaying("walk")) {
                            MyAnim.Play("walk");
                        }
                    }
                } else {
                    isInRange = false;
                    nav.Stop();
                    if(!MyAnim.IsPlaying("idle_2"))
                    {
                    MyAnim.Play("idle_2");
                    }
                }

            
        }
    }

    public void ApplyDamage(int damage)
    {
        if (!MyAnim.IsPlaying("get_damage"))
        {
            MyAnim.Play("get_damage");
        }
        // Each call removes 30: from 100 the bars scale to 0.7, 0.4 and 0.1, and the fourth hit
        // reaches -20 and triggers death.
        health = health - 30;
        enemyhealtsprite[0].localScale = new Vector3(health/100, 0.95f, 1);
        enemyhealtsprite[1].localScale = new Vector3(health/100, 0.95f, 1);
            // Checking isdead keeps OnDeath to a single call even if more hits arrive.
            if (health <= 0 && !isdead){
            isdead = true;
            OnDeath();
        }
    }

    private void OnDeath()
    {
        
        FindObjectOfType<LevelManager>().Objectives -= 1;
        FindObjectOfType<LevelManager>().OnLevelCheck();
        myaudio.Play();
        GpBg.SetActive(true);
        Ambiance.SetActive(true);
        War.SetActive(false);
        enemyhealtsprite[0].parent.gameObject.SetActive(false);
        transform.parent.GetComponent<bl_MiniMapItem>().DestroyItem(true);
        if (!MyAnim.IsPlaying("die_knees"))
        {
            MyAnim.Play("die_knees");
        }
        // Removing the Rigidbody and disabling every child collider leaves the body in place
        // without physics or further hits.
        Destroy(gameObject.GetComponent<Rigidbody>());
        Collider[] childrenColliders = transform.GetComponentsInChildren<Collider>();
        foreach (Collider childCollider in childrenColliders)
        {
            childCollider.enabled = false;
        }
        // Removes only this component, so the robot stays in the scene playing die_knees while
        // Update stops.
        Destroy(this);
    }
}
