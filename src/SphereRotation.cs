/*
 * Lets the player spin the planet by dragging it with the mouse, and reset its orientation with
 * space.
 */
using UnityEngine;

public class SphereRotation : MonoBehaviour
{

    private float RotationSpeed;
    private float XAxisRotation;
    private float YAxisRotation;

    public void Start()
    {
        RotationSpeed = 5;
    }

    // Update is called once per frame
    public void Update()
    {
        if (Input.GetKeyDown("space"))
        {
            gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
    }

    void OnMouseDrag()
    {
        // Dragging is ignored while paused. Horizontal drag turns the planet about the up axis,
        // inverted, and vertical drag turns it about the right axis.
        if (Time.timeScale != 0)
        {
            XAxisRotation = Input.GetAxis("Mouse X") * RotationSpeed * -1;
            YAxisRotation = Input.GetAxis("Mouse Y") * RotationSpeed;

            transform.Rotate(Vector3.up, XAxisRotation);
            transform.Rotate(Vector3.right, YAxisRotation);
        }
    }
}
