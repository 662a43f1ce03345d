using UnityEngine;

public class Projectile : MonoBehaviour {

    float damage;
    float speed;
    bool enemyShot;
    bool hit;

    public void StartProjectile(float damage, float speed, bool enemyShot)
    {
        this.damage = damage;
        this.speed = speed;
        this.enemyShot = enemyShot;
    }

    void FixedUpdate () {
        transform.position += transform.forward * speed * Time.fixedDeltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        // The shooter's own colliders are passed: the player's for his shots, the enemies' hit areas
        // for theirs. A projectile hits once, as its destruction waits for the end of the frame.
        HitArea hitArea = other.GetComponent<HitArea>();
        if (hit || (enemyShot ? hitArea != null : other.tag == "Player"))
        {
            return;
        }
        if (enemyShot && other.tag == "Player")
        {
            other.GetComponent<FPSController>().TakeDamege(damage, transform.position);
        }
        else if (hitArea)
        {
            hitArea.TakeDamage(damage);
        }
        else if (other.isTrigger)
        {
            return;
        }
        hit = true;
        Destroy(gameObject);
    }
}
