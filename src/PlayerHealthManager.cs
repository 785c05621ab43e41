using UnityEngine;

// On each player form: DamageControl's SetDamage messages land here.
public class PlayerHealthManager : MonoBehaviour
{
    public int health = 1000;

    public void SetDamage(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            GameManager.Instance.GameStatus = "Loose";
        }
    }

    // One terrorist bullet.
    public void OnDamageBullet()
    {
        SetDamage(10);
    }
}
