using System.Linq;
using UnityEngine;

namespace Tiled2Unity
{
    // This class is only used to give information on how a Tiled map was imported into Unity
    // This class should not be left in a scene an have no use during game runtime
    // It is here to help direct importers of the process is working or not
    // It should be created by Tiled2Unity and left behind in a top-level unparented GameObject
    public class ImportBehaviour : MonoBehaviour
    {
        public string Tiled2UnityXmlPath = string.Empty;
        /// <summary>
        /// Stays at this default unless the exporter writes its version.
        /// </summary>
        public string ExporterTiled2UnityVersion = "tiled2unity.version.not.set";

        /// <summary>
        /// Logs an error every frame while this object stays in a running scene, so a leftover
        /// import object is hard to miss.
        /// </summary>
        void Update()
        {
            Debug.LogError(string.Format("ImportBehaviour based on '{0}' left in scene after importing. Check if import was successful and remove this object from scene {1}", Tiled2UnityXmlPath, gameObject.name));
        }
    }
}
