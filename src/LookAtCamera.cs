using UnityEngine;

/// <summary>
/// Turns this object toward the main camera every frame.
/// </summary>
public class LookAtCamera : MonoBehaviour
{
    Camera camera;
    // Start is called before the first frame update
    void Start()
    {
        camera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.LookAt(camera.transform);
    }
}
