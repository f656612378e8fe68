using UnityEngine;

namespace Tiled2Unity
{
    public class ObjectLayer : Layer
    {
        /// <summary>
        /// Layer colour from Tiled; only stored, not applied here.
        /// </summary>
        public Color Color;       
    } // end class
} // end namespace
