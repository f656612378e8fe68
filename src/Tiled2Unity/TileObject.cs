using UnityEngine;

namespace Tiled2Unity
{
    // This is a bogus class just to make Unity happy. Since some conditional code uses this class reference we'll need something.
    // A polymorphic type/instance will be generated and parsed in its place.
    public class TileObject : TmxObject
    {
        /// <summary>
        /// Flip flags as read from the Tmx data. The sizes below are after scaling.
        /// </summary>
        [Header("Tmx Tile Object Properties (Raw Data)")]
        public bool TmxFlippingHorizontal;
        public bool TmxFlippingVertical;

        // These are Tiled2Unity Properties
        [Header("Tile Object Properties")]
        [Tooltip("Imported Tile Width (after scaling and transforms applied)")]
        public float TileWidth;
        [Tooltip("Imported Tile Height (after scaling and transforms applied)")]
        public float TileHeight;
    } // end class
} // end namespace
