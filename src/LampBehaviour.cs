/*
 * Randomises each lamp at start: about a quarter are removed, roughly half of the rest flicker by
 * picking a new intensity every 0.1–0.5 s, and the others glow above their starting intensity.
 */
using UnityEngine;

public class LampBehaviour : MonoBehaviour
{

    // Use this for initialization

    Light myLight;
    float myStartIntensity;
    bool blink;

    void Start()
    {
        if (Random.Range(0f, 1f) < 0.25f)
        {
            // Destroy takes effect at the end of the frame, so the rest of Start still runs.
            Destroy(this.gameObject);
        }
        myLight = GetComponent<Light>();
        myStartIntensity = myLight.intensity;
        if (Random.Range(0f, 1f) < 0.5f)
        {

            blink = true;
            Invoke("ChangeLight", Random.Range(0.2f, 1f));
        }
        else
        {
            myLight.intensity = myStartIntensity + Random.Range(myStartIntensity, myStartIntensity / 4f);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }


    void ChangeLight()
    {
        myLight.intensity = Random.Range(0f, myStartIntensity);
        Invoke("ChangeLight", Random.Range(0.1f, 0.5f));
    }
}
