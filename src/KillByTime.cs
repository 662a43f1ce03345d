using UnityEngine;

public class KillByTime : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Destroys its object four seconds after being added.
        Invoke("Kill", 4);

    }
	
	void Kill() {
        Destroy(this.gameObject);

    }
}
