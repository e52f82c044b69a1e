using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//This script is used for the mouse drag and drop
public class DragAndDrop : MonoBehaviour
{
    //This is true while the object is over the whatIsInside layer
    public bool inside;
    //This is used to know whether if the object selected by the mouse is really onMouse;
    public bool onMouse;
    //Used by the character script to know if the object was "onMouse", so if it was onMouse then droped on the
    //rightSpot, so it will be available to be droped again
    public bool wasOnMouse;
    //For the variable if the gameObject can be dragged, it is turned off when the game has ended
    public bool canDrag;

    //This is used for configuring the dragging gameObject method and the interaction on the mouse
    private Vector3 mousePositionOffset;
    private Vector3 objectPositionBeforeDrag;
    private SpriteRenderer sr;
    //This cheal wheter the object (where the mouse drag position is) is the right position
    [SerializeField]
    private Transform check;
    [SerializeField]
    private LayerMask whatIsInside;

    //This is used to get the mouse position in the world
    public Vector3 GetMouseWorldPosition()
    {
        // An orthographic camera returns the point at the camera's z. The offset taken in
        // OnMouseDown includes the z difference, so adding it back keeps the object's own z.
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private bool isInside()
    {
        return Physics2D.OverlapCircle(check.position, 0.1f, whatIsInside);
    }

    private void Start()
    {
        //Configuring the variable starting state
        sr = GetComponent<SpriteRenderer>();
        canDrag = true;
        //This run the IEnumarator to check when the game has ended so it can't be droped again
        StartCoroutine(GameEnded());
    }

    private void Update()
    {
        //This will set variable inside to true if the object's position is in the inside layer, else it will be false
        if (isInside())
        {
            inside = true;
        }
        else
        {
            inside = false;
        }
    }

    /// <summary>
    /// OnMouseDown and the other mouse callbacks fire only when the object has a Collider.
    /// </summary>
    private void OnMouseDown()
    {
        //If the variable is true then run the follwing bellow
        if (canDrag == true)
        {
            //Change the object's layer order so it is in front of the other object and interact with mouse
            sr.sortingOrder = 6;
            //With the mouse pointer, the Script detects that it's onMouse
            onMouse = true;
            //Getting the position of the object and the mouse offset to make it not snap in to the mouse position
            mousePositionOffset = gameObject.transform.position - GetMouseWorldPosition();
            //Saving the object's position before it's dragged
            objectPositionBeforeDrag = gameObject.transform.position;
        }
        
    }

    /// <summary>
    /// mousePositionOffset keeps the grab point under the cursor instead of snapping the object's
    /// pivot to it.
    /// </summary>
    private void OnMouseDrag()
    {
        if (canDrag == true)
        {
            //While the object is deteced as onMouse, it will follow the mouse position with plus the mouse offset and move it accordingly
            transform.position = GetMouseWorldPosition() + mousePositionOffset;
        }
    }

    private void OnMouseUp()
    {
        //When the click detected to be not onMouse then the object position will be droped at the mouse position
        sr.sortingOrder = 0;
        // OnMouseUp is not gated by canDrag, so these flags change even after dragging has been
        // locked.
        onMouse = false;
        // Character.Update must see this flag within the 0.1 s window set by isOnMouse to count
        // the drop.
        wasOnMouse = true;
        //Trying to detect when the mouse was on the object before it's droped
        StartCoroutine(isOnMouse());
        //If the object is not inside then it will reset to the position before it was dragged
        if (!inside)
        {
            // A drop outside whatIsInside puts the object back where the drag began.
            gameObject.transform.position = objectPositionBeforeDrag;
        }
    }

    //This corotine is for detecting the indicator that if it was really onMouse, when the click is dectected to be not onMouse anymore
    //It will wait for sometimes then change it back to false
    IEnumerator isOnMouse()
    {
        yield return new WaitForSeconds(0.1f);
        wasOnMouse = false;
    }

    //This IEnumerator activate every time the script is Started, it will activate the canDrag to false if the game has ended,
    //counted from the level's start so a character spawned later is locked at the same time
    IEnumerator GameEnded()
    {
        // The wait counts from level load, so an object spawned at 20 s waits 41 s and every
        // object locks at 61 s. This matches the 61 s in EndScreenController.
        yield return new WaitForSeconds(61 - Time.timeSinceLevelLoad);
        canDrag = false;
    }
}
