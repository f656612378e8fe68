using UnityEngine;

namespace Tiled2Unity
{
    // Tiled2Unity will create a component (based on Layer) for each layer in the Tiled Editor.
   public abstract  class Layer : MonoBehaviour
    {
        /// <summary>
        /// Only stored here; nothing in this class moves the layer by it.
        /// </summary>
        public Vector2 Offset; // The offset in pixels the layer has been shifted by
    }
}
