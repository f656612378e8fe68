using UnityEngine;

namespace Tiled2Unity
{
    // Base component of the objects Tiled2Unity creates for an object layer.
    public class TmxObject : MonoBehaviour
    {
    } // end class
} // end namespace
