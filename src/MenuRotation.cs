using UnityEngine;

public class MenuRotation : MonoBehaviour
{
    public float RotationSpeed;
    // Start is called before the first frame update
    void Start()
    {
        RotationSpeed = 1.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // Degrees per second around the Y axis: 2 x 1.5 gives 3 degrees per second.
        this.transform.Rotate(0, (2 * RotationSpeed * Time.deltaTime), 0);
    }
}
