/*
 * Forwards hits on this collider to its enemy, multiplying damage by 1.5 for weak spots, so 20
 * becomes 30.
 */
using UnityEngine;

public class HitArea : MonoBehaviour {

    public bool isWeak;
    public EnemyBehaviour myOwner;

	public void TakeDamage(float damageToTake)
    {
        if (isWeak)
        {
            myOwner.TakeDamage(damageToTake * 1.5f);
        }
        else
        {
            myOwner.TakeDamage(damageToTake);
        }
    }
}
