using UnityEngine;

/// <summary>
/// A bullet, rocket or grenade: hands its damage to what it hits, then destroys itself.
/// </summary>
public class BulletPhysics : MonoBehaviour
{
    public int damage;

    void OnCollisionEnter2D(Collision2D collision)
    {
        TankController tank = collision.collider.GetComponentInParent<TankController>();
        EnemyController enemy = collision.collider.GetComponentInParent<EnemyController>();
        HumanEnemyController human = collision.collider.GetComponentInParent<HumanEnemyController>();

        if (tank)
        {
            tank.ApplyDamage(damage);
        }

        if (enemy)
        {
            enemy.ApplyDamage(damage);
        }

        // Damage that would kill a soldier calls the gun death, as the flamethrower calls the
        // fire death.
        if (human && !human.dead)
        {
            if (human.hp <= damage)
            {
                human.GunDeath();
            }
            else
            {
                human.ApplyDamage(damage);
            }
        }

        Destroy(gameObject);
    }
}
