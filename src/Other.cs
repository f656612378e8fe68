using UnityEngine;

public class Other : MonoBehaviour {
    /// <summary>
    /// Call from Animation Event
    /// </summary>
    void OnDestroy()
    {
        // Destroying an object that is already being destroyed only repeats the request.
        Destroy(gameObject);
    }

    /// <summary>
    /// Called by name from an animation event; it needs a parent, or it throws.
    /// </summary>
    void OnDestroyParent()
    {
        Destroy(transform.parent.gameObject);
    }
}
