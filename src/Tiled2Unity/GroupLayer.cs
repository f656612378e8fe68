using UnityEngine;

namespace Tiled2Unity
{
    /// <summary>
    /// Component for a Tiled group layer; adds nothing to Layer.
    /// </summary>
    public class GroupLayer : Layer
    {
       
    } // end class
} // end namespace
