using UnityEngine;

public class ParticleKiller : MonoBehaviour {

    ParticleSystem myParticle;
	// Use this for initialization
	void Start () {
        myParticle = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// Removes the object once its particle system stops, so the system must not loop.
		if(myParticle.isPlaying == false)
        {
            Destroy(this.gameObject); 
        }
	}
}
