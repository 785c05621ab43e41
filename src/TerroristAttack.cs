/*
 * Enemy shooter that uses a coroutine started in Start to check its distance to two targets, Robo
 * and Car, every half second. For each active target within 40 units it calls that target's
 * OnDamageBullet, sets the shootStart animator flag and turns to face it; otherwise it clears the
 * flag and stops the particles. A bullet collision or ApplyDamage marks it dead, plays the death
 * animation and disables its BoxCollider, which ends the checks. After death, Update keeps the
 * particles stopped and destroys this component on the fifth frame.
 */
using UnityEngine;
using System.Collections;

public class TerroristAttack : MonoBehaviour
{
    public Transform Robo;
    public Transform Car;
    private ParticleSystem shootParticle;
    private Animator terroristAnim;

    private int count;
    private bool isdead;
    /// <summary>
    /// Range in world units for both targets; only distances strictly below it trigger shooting.
    /// </summary>
    private float limit = 40f;
    // Use this for initialization
    void Start()
    {
        shootParticle = GetComponentInChildren<ParticleSystem>();
        terroristAnim = GetComponentInChildren<Animator>();
        StartCoroutine(checkDistance());
    }

    IEnumerator checkDistance()
    {
        // Ends once GameStatus is "Loose" or the enemy is dead; the test is made before each
        // half-second wait.
        while (GameManager.Instance.GameStatus != "Loose" && !isdead)
        {
            yield return new WaitForSeconds(0.5f);
            if (Robo.gameObject.activeSelf)
            {
                if (Vector3.Distance(Robo.position, transform.position) < limit)
                {
                    Robo.GetComponent<PlayerHealthManager>().OnDamageBullet();
                    terroristAnim.SetBool("shootStart", true);
                    transform.LookAt(Robo);

                }
                else
                {
                    terroristAnim.SetBool("shootStart", false);
                    shootParticle.Stop();
                }
            }
            // The Car check runs after the Robo check in the same tick, so when both are active
            // its animator value and facing replace the Robo result.
            if (Car.gameObject.activeSelf)
            {
                if (Vector3.Distance(Car.position, transform.position) < limit)
                {
                    terroristAnim.SetBool("shootStart", true);
                    Car.GetComponent<PlayerHealthManager>().OnDamageBullet();
                    transform.LookAt(Car);
                }
                else
                {
                    terroristAnim.SetBool("shootStart", false);
                    shootParticle.Stop();
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isdead)
        {
            shootParticle.Stop();
            count++;
            // Death gives count 1 on the first Update after it, so the component is removed on the
            // fifth; Destroy(this) removes only this component, not the GameObject.
            if (count >= 5)
            {
                Destroy(this);
            }
        }
    }

    public void shootStart(int i)
    {
        // Values above 1 stop the particles; 1, 0 and negative values start them.
        if (i > 1)
        {
            shootParticle.Stop();
        }
        else
        {
            shootParticle.Play();
        }
    }

    /// <summary>
    /// The damage amount is not read, so any call kills, with the same steps as the collision
    /// branch.
    /// </summary>
    public void ApplyDamage(int damage)
    {
        terroristAnim.SetBool("isDie", true);
        shootParticle.Stop();
        isdead = true;
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    void OnCollisionEnter(Collision other)
    {
        // The isdead check keeps a second bullet from repeating the death steps.
        if (other.gameObject.tag == "Bullet" && other.collider != null && !isdead)
        {
            terroristAnim.SetBool("isDie", true);
            shootParticle.Stop();
            isdead = true;
            gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }
}
