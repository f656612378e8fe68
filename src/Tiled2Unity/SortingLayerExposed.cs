/*
 * An empty component with no fields or methods, which only marks the object it is on.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class SortingLayerExposed : MonoBehaviour
    {
    }
}
