using UnityEngine;

namespace Tiled2Unity
{
    /// <summary>
    /// Component for a Tiled tile layer; adds nothing to Layer.
    /// </summary>
    public class TileLayer : Layer
    {
      
    } // end class
} // end namespace
