using UnityEngine;

namespace Tiled2Unity
{
    // This component is put onto animated Tiles to have them animate in time with Tiled.
    // If you have recreated this sample game with scripts, you can create a custom version of this script
    // Work off the example supplied there or write your own animation system
    public class TileAnimator : MonoBehaviour
    {
        /// <summary>
        /// Seconds within one loop. With total 1, start 0.25 and duration 0.25, the tile shows
        /// while the timer is in [0.25, 0.5).
        /// </summary>
        public float StartTime = -1;
        public float Duration = -1;
        public float TotalAnimationTime = -1;

        float timer;
        MeshRenderer meshRenderer;

        void Awake()
        {
            this.meshRenderer = GetComponent<MeshRenderer>();
        }

        // Use this for initialization
        void Start()
        {
            this.timer = 0;
        }

        // Update is called once per frame
        void Update()
        {
            this.timer += Time.deltaTime;

            // Wraps the timer into one loop. TotalAnimationTime must be positive, otherwise this
            // loop never exits.
            while (this.timer > this.TotalAnimationTime)
            {
                this.timer -= this.TotalAnimationTime;
            }

            // Enable/Disable the renderer based on our timing
            this.meshRenderer.enabled = (this.timer >= this.StartTime) && (this.timer < (this.StartTime + this.Duration));
        }
    }

} // end namespace
