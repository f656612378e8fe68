using System;
using UnityEngine;

namespace Tiled2Unity
{
    // This component exists to make initial states of the shader on Tiles and Objects
    public class TiledInitialShaderProperties : MonoBehaviour
    {
        // The initial opacity of Tiles and Objects as defined in Tiled
        [Range(0,1)]
        public float InitialOpacity = 1.0f;

        void Awake()
        {
            var mesh_renderer = this.gameObject.GetComponent<MeshRenderer>();

            // Set Initial color on the owning mesh renderer
            if (this.InitialOpacity != 1.0f && mesh_renderer.material.HasProperty("_Color"))
            {
                // Reached only when not fully opaque, so opaque tiles never touch .material and
                // keep the shared material. The white tint keeps the texture colour and sets only
                // alpha.
                mesh_renderer.material.SetColor("_Color", new Color(1, 1, 1, this.InitialOpacity));
            }
        }
    }
}
