/*
 * Moves a background sprite by a fraction of the camera's position to fake depth. It also moves
 * its anchor by one sprite width whenever the camera gets far enough ahead or behind, so a tiled
 * background repeats without end along x.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    private float length, startPosX, startPosY;

    public bool setCustomLength;

    public float customLength;

    public GameObject cam;

    [SerializeField]
    private float parallaxEffect;

    [SerializeField]
    private float yParallaxEffect;

    [SerializeField]
    private bool useYParallax;

    // Start is called before the first frame update
    void Start()
    {
        startPosX = transform.position.x;

        startPosY = transform.position.y;

        // The sprite's world-space width is the wrap distance, unless setCustomLength replaces it
        // each frame.
        length = GetComponent<SpriteRenderer>().bounds.size.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (setCustomLength == true)
        {
            length = customLength;
        }

        // tempX is how far the camera has moved relative to this layer. When it passes a whole
        // length beyond the anchor, the anchor moves by one length. E.g. parallaxEffect 0.5,
        // length 20, startPosX 0: at camera x 42, tempX is 21 > 20, so startPosX becomes 20.
        float tempX = (cam.transform.position.x * (1 - parallaxEffect));

        float newPosX = (cam.transform.position.x * parallaxEffect);

        float newPosY = 0f;

        if (useYParallax == true)
        {
            newPosY = (cam.transform.position.y * yParallaxEffect);
        }

        // The Y offset is added only when useYParallax is set; otherwise the layer keeps its
        // starting height.
        transform.position = new Vector3(startPosX+newPosX, startPosY+newPosY, transform.position.z);

        if(tempX > startPosX + length)
        {
            startPosX += length;
        }
        else if(tempX < startPosX - length)
        {
            startPosX -= length;
        }
    }
}
