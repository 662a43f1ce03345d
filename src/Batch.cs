    /*
     * Combines this object's child meshes for static batching once, at startup.
     */
    using UnityEngine;

    public class Batch : MonoBehaviour
    {
        private void Start()
        {
            StaticBatchingUtility.Combine(this.gameObject);
        }

        void Update()
        {
        }
    }
