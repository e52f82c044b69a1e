using UnityEngine;

//This script is used for the camera zooming function, so the player can zoom in and out with the scroll wheel
public class CameraZoom : MonoBehaviour
{
    //This is the camera will be zooming in and out
    [SerializeField]
    private Camera cam;
    //This is for the box collider, it is useful so now the camera can't go outside the gameObject panning around screen range
    private BoxCollider2D camBox;
    //This is the variable of the size x and y, based from the current width and size of the camera orthographic, and the
    //ratio of the width and height of in px. This used for the collider size of the camera
    private float sizeX;
    private float sizeY;
    private float ratio;
    //Thjs is the range of how so much the camera will zoom in and out
    public float zoom;
    public float minZoom;
    public float maxZoom;

    private void Start()
    {
        //Calling the function configuring the camera box colliders size
        FindCameraBoxCollider();
    }

    private void Update()
    {
        //If the player uses the scroll pad in all directions the it will changes the cameras orthographic size in accordance to the direction
        if (Input.GetAxis("Mouse ScrollWheel") > 0 && cam.orthographicSize > maxZoom)
        {
            // The size changes by 1 per frame while scrolling, so maxZoom is the smallest size and
            // minZoom the largest. The check comes before the step, so a gap that is not a whole
            // number can end up to 1 past the bound.
            cam.orthographicSize -= 1;
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0 && cam.orthographicSize < minZoom)
        {
            cam.orthographicSize += 1;
        }
    }

    //This is the function to configure the camera boxcollider size from the camera orthographic size
    private void FindCameraBoxCollider()
    {
        //This is getting the current boxCollider2D component from the main camera gameObject
        camBox = GetComponent<BoxCollider2D>();
        //This will configure the box collider height and width based from the current camera orthographic size and
        //the ratio of the current width and height
        sizeY = cam.orthographicSize * 2f;
        // The cast avoids integer division. For example, 1920 / 1080 gives 1.78.
        ratio = (float)Screen.width / Screen.height;
        sizeX = sizeY * ratio;
        // The collider is sized once, in Start. An orthographic size of 5 at 16:9 gives 17.8 by
        // 10, and later zooming does not resize it.
        camBox.size = new Vector2(sizeX, sizeY);
    }
}
