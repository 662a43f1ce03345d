/*
 * A two-leaf sliding door opens in one of two ways: when the player enters its trigger, or, in
 * trigger-less mode, two seconds after every listed enemy is gone. FixedUpdate keeps sliding both
 * leaves toward the open or closed points, following open, which only Open sets. Opening lights
 * the door green, removes the leaves' NavMeshObstacles and destroys the collider so it cannot fire
 * again.
 */
using UnityEngine;

public class Door : MonoBehaviour {

    
    public bool OnTrigger;
    public Transform[] openPoint;
    public Transform[] closedPoint;
    public Transform[] doors;
    public bool open;
    public GameObject doorFrame;
    /// <summary>
    /// Instanced materials of the two leaves and the frame, in that order; Open tints all three.
    /// </summary>
    Material[] myMaterial = new Material[3];
    public GameObject[] myEnemies;
    // Use this for initialization
    void Start () {

        myMaterial[0] = doors[0].GetComponent<Renderer>().material;
        myMaterial[1] = doors[1].GetComponent<Renderer>().material;
        myMaterial[2] = doorFrame.GetComponent<Renderer>().material;
        if (!OnTrigger)
        {
            // Polls every half second; destroyed enemies compare equal to null, so an empty or
            // fully cleared array opens the door.
            InvokeRepeating("CheckEnemies", 0, 0.5f);
        }
	}

    void FixedUpdate()
    {
        if (open)
        {
            for(int i=0; i < 2; i++)
            {
                // Moves at 10 units per second; at a 0.02 s fixed step that is 0.2 units per tick.
                doors[i].position = Vector3.MoveTowards(doors[i].position, openPoint[i].position, 10*Time.fixedDeltaTime);
            }
        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                doors[i].position = Vector3.MoveTowards(doors[i].position, closedPoint[i].position, 10* Time.fixedDeltaTime);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (OnTrigger)
        {
            if(other.tag == "Player")
            {
                Open();
            }
        }
    }

    void Open()
    {
        for (int i = 0; i < 3; i++)
        {
            myMaterial[i].SetColor("_EmissionColor", Color.green);
        }
        open = true;
        for (int i = 0; i < 2; i++)
        {
            Destroy(doors[i].GetComponent<NavMeshObstacle>());
        }
        SoundManager.Instance.PlaySound("door", transform.position, 1, 1);
        Destroy(GetComponent<Collider>());
    } 

    void CheckEnemies()
    {
        bool leave = true;
        for (int i = 0; i < myEnemies.Length; i++)
        {
            if(myEnemies[i] !=null)
            {
                leave = false;
                break;
            }
        }

        if(leave)
        {
            Invoke("OpenTimer", 2);
            CancelInvoke("CheckEnemies");
        }
    }

    void OpenTimer()
    {
        SoundManager.Instance.PlaySound("error", transform.position, 1, 1);
        Open();
    }
}
