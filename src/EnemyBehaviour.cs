/*
 * A navmesh enemy acts only while within 30 units of the player: it moves according to its
 * EnemyState each frame and, if allowed, shoots whenever a raycast sees the player. Agressive,
 * defensive and coward enemies hold a spot on the line from the player toward them, at a random
 * per-enemy distance, and run straight at the player when sight is blocked. Suicide enemies chase
 * the player and light a one-second fuse within 4 units; the explosion hurts the player only while
 * the player is inside their trigger. Damage arrives through TakeDamage, and Die turns the body
 * into debris and destroys the enemy.
 */
using UnityEngine;

public class EnemyBehaviour : MonoBehaviour {

    public string hurtSound;
    public string deathSound;
    public GameObject partsPivot;
    public Rigidbody[] bodyParts;

    bool suicide = false;
    bool dead;
    public float life;

    public float myDamage;
    public float myShotSpeed;
    public float shotCooldown;
    public Transform[] shotPoint;

    bool playerOnArea;

    public GameObject player;
    NavMeshAgent agent;

    /// <summary>
    /// none skips all movement logic in Update; Suicide switches to it once the fuse is lit.
    /// </summary>
    public enum EnemyState {none,coward,agressive, defensive, suicide };
    public EnemyState myState;

    Vector3 destination;
    Ray visionRay;
    RaycastHit visionHit;
    /// <summary>
    /// Randomised in Start to 4–10, 9–15 and 14–20 units from the player.
    /// </summary>
    float agressiveDistance;
    float defensiveDistance;
    float cowardDistance;

    float playerDistance;
    public LayerMask playerMask;
    public GameObject myGraphic;
    Vector3 pointToLook;

    public bool canShot;
    public GameObject projectile;
    /// <summary>
    /// Starts at 0, so the first tick with the player in sight fires at once.
    /// </summary>
    float currentShotCooldown;

    public GameObject explosion;

    // Use this for initialization
    void Start () {
        agressiveDistance = 7 + Random.Range(-3f, 3f);
        defensiveDistance = 12 + Random.Range(-3f, 3f);
        cowardDistance = 17 + Random.Range(-3f, 3f);

        player = GameObject.Find("Player");
        agent = GetComponent<NavMeshAgent>();
        // The agent only moves the enemy; myGraphic is turned separately by UpdateGraphics.
        agent.updateRotation = false;
        if(myState == EnemyState.suicide)
        {
            suicide = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Vector3.Distance(transform.position, player.transform.position) < 30)
        {
            if (myState == EnemyState.suicide)
            {
                Suicide();
            }
            else if (myState == EnemyState.agressive)
            {
                Agressive();
            }
            else if (myState == EnemyState.defensive)
            {
                Defensive();
            }
            else if (myState == EnemyState.coward)
            {
                Coward();
            }
            UpdateGraphics();
        }
	}

    private void FixedUpdate()
    {
        // Shooting runs here because Shot counts its cooldown down by fixedDeltaTime.
        if(Vector3.Distance(transform.position, player.transform.position) < 30)
        {
            if (canShot)
            {
                if (CheckVision())
                {
                    Shot();
                }
            }
        }
    }

    void Shot()
    {
        // The cooldown only counts down on ticks where the player is visible, so time out of sight
        // does not recharge it.
        currentShotCooldown -= Time.fixedDeltaTime;
        if (currentShotCooldown <= 0)
        {
            currentShotCooldown = shotCooldown;
            for (int i = 0; i < shotPoint.Length; i++)
            {
                GameObject proj = Instantiate(projectile,shotPoint[i].position, Quaternion.identity);
                // Each projectile is aimed from its own shot point at the player's current
                // position.
                proj.transform.forward = player.transform.position - shotPoint[i].position;
                proj.GetComponent<Projectile>().StartProjectile(myDamage, myShotSpeed, true);
            }
        }
    }

    void UpdateGraphics()
    {
        // Points the graphic along the horizontal direction from the player to it; zeroing y keeps
        // it upright.
        pointToLook = myGraphic.transform.position - player.transform.position;
        pointToLook.y = 0;
        myGraphic.transform.forward = pointToLook;
    }

    void Suicide()
    {
        
        playerDistance = Vector3.Distance(transform.position, player.transform.position);
        agent.SetDestination(player.transform.position);
        if (playerDistance < 4)
        {
            SoundManager.Instance.PlaySound("monster1", transform.position + Vector3.one, 1, 1);
            // Setting none stops Suicide from running again, and stopping the agent makes the
            // enemy wait in place for the one-second Explode.
            Invoke("Explode", 1);
            myState = EnemyState.none;
            agent.Stop();
        }
    }

    void Explode()
    {
        SoundManager.Instance.PlaySound("explosion4", transform.position + Vector3.one, 1, 1);
        Instantiate(explosion, transform.position + Vector3.up, Quaternion.identity);
        // playerOnArea is only tracked for suicide enemies, by the trigger handlers below.
        if (playerOnArea)
        {
            player.GetComponent<FPSController>().TakeDamege(myDamage, transform.position);
        }

        Die();
    }

    void Agressive()
    {
        if (CheckVision())
        {
            // Example: player at the origin, enemy at (20,0,0) and agressiveDistance 7 give a
            // destination of (7,0,0), 7 units from the player on the enemy's side.
            destination = player.transform.position + (transform.position - player.transform.position).normalized * agressiveDistance;
            agent.SetDestination(destination);
        }
        else
        {
            // Without sight the enemy closes in until it can see the player again.
            agent.SetDestination(player.transform.position);
        }
    }

    void Defensive()
    {
        if (CheckVision())
        {
            destination = player.transform.position + (transform.position - player.transform.position).normalized * defensiveDistance;
            agent.SetDestination(destination);
        }
        else
        {
            agent.SetDestination(player.transform.position);
        }
    }

    void Coward()
    {
        if (CheckVision())
        {
            destination = player.transform.position + (transform.position - player.transform.position).normalized * cowardDistance;
            agent.SetDestination(destination);
        }
        else
        {
            agent.SetDestination(player.transform.position);
        }
    }

    /// <summary>
    /// Editor-only: marks the agent's current destination with a red sphere while the enemy is
    /// selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (agent)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(agent.destination, 1);
        }
    }

    bool CheckVision()
    {
        playerDistance = Vector3.Distance(transform.position, player.transform.position);
        

        visionRay.origin = transform.position + Vector3.up;
        // The ray runs from 1 unit above the enemy toward 1 unit above the player's position.
        visionRay.direction = (player.transform.position+Vector3.up - (transform.position + Vector3.up)) * 1000;
        if (Physics.Raycast(visionRay, out visionHit, 1000, playerMask))
        {
            // Sight counts only if the first collider hit on playerMask is named "Player";
            // anything else in between blocks it.
            if (visionHit.collider.name == "Player")
            {
                // The coloured debug rays appear only in the scene view: green means seen, red
                // means blocked, yellow means nothing was hit.
                Debug.DrawRay(visionRay.origin, visionRay.direction * playerDistance, Color.green);
                return true;
            }
            else
            {

                Debug.DrawRay(visionRay.origin, visionRay.direction * playerDistance, Color.red);
                return false;
            }
        }
        else
        {
            Debug.DrawRay(visionRay.origin, visionRay.direction * playerDistance, Color.yellow);
            return false;
        }
    }

    public void TakeDamage(float damageToTake)
    {
            life -= damageToTake;
            // life may go below zero; only the first hit that reaches zero triggers death.
            if (life <= 0 && !dead)
            {
                // A suicide enemy killed by damage explodes at once instead of playing its death
                // sound, hurting the player if inside its trigger.
                if(suicide)
                {
                    Explode();
                }
                else
                {
                    SoundManager.Instance.PlaySound(deathSound, transform.position + Vector3.one, 0.5f, 1);
                    Die();
                }
            }
    }

    void Die()
    {
        // Body parts are detached and turned into physics debris, removed four seconds later by
        // KillByTime.
        // Hits later in the frame, before the object is gone, and a pending explosion are ignored.
        dead = true;
        CancelInvoke("Explode");
        partsPivot.transform.parent = null;
        partsPivot.AddComponent<KillByTime>();
        for (int i = 0; i < bodyParts.Length; i++)
        {
            bodyParts[i].isKinematic = false;
            bodyParts[i].useGravity = true;
            // Each part gets an impulse of 3 times a random vector with x and z in -1..1 and y in
            // 0.5..1.5, so debris always flies upward.
            bodyParts[i].AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(0.5f, 1.5f), Random.Range(-1f, 1f)) * 3, ForceMode.Impulse);
        }


        Destroy(this.gameObject);
    }

    /// <summary>
    /// Tracks whether the player stands in the blast trigger; non-suicide enemies ignore it.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(suicide)
        {
            if(other.tag == "Player")
            {

                playerOnArea = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (suicide)
        {
            if (other.tag == "Player")
            {
                playerOnArea = false;
            }
        }
    }
}
