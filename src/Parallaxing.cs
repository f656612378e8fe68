/*
 * Each frame, moves every object tagged BackGround by the camera's movement since the last frame.
 * That movement is scaled per object by its negated z depth, which gives a parallax effect.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
{
    /// <summary>
    /// Array back Backgoround
    /// </summary>
    public GameObject[] backgrounds;

    /// <summary>
    /// The parallaxing scale
    /// </summary>
    private float[] ParallaxingScale;

    /// <summary>
    /// The camera transform
    /// </summary>
    private Transform cam;

    /// <summary>
    /// The position
    /// </summary>
    private Vector3 CameraPos;

    public float Smoothing = 1;

    void Start()
    {
        cam = Camera.main.transform;
        CameraPos = cam.position;
        // Replaces any backgrounds assigned in the Inspector with the tagged objects found at
        // start.
        backgrounds = GameObject.FindGameObjectsWithTag("BackGround");
        ParallaxingScale = new float[backgrounds.Length];

        for (int b = 0; b < backgrounds.Length; b++)
        {
            // For example, a background at z = -2 gets scale 2, so a 1-unit camera step moves it 2
            // units, while z = 0 keeps it fixed.
            ParallaxingScale[b] = (backgrounds[b].transform.position.z * -1);
        }
    }

    void Update()
    {
        if(backgrounds.Length == 0)
        {
            Destroy(this);
        }

        for (int b = 0; b < backgrounds.Length; b++)
        {
            float skewX = (cam.position.x - CameraPos.x) * ParallaxingScale[b];
            float skewY = (cam.position.y - CameraPos.y) * ParallaxingScale[b];
            Vector3 Set = new Vector3(backgrounds[b].transform.position.x + skewX, backgrounds[b].transform.position.y + skewY, backgrounds[b].transform.position.z);
            // Smoothing is the lerp fraction: 1 applies the full offset and 0.5 applies half.
            backgrounds[b].transform.position = Vector3.Lerp(backgrounds[b].transform.position, Set , Smoothing);
        }

        CameraPos = cam.position;
    }
}
