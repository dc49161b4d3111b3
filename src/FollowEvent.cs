using UnityEngine;

/// <summary>
/// Copies another transform's position every frame once a target has been given.
/// </summary>
public class FollowEvent : MonoBehaviour
{
    Transform EventToFollow;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // No target yet means the object stays where it is.
        if (EventToFollow)
        {
            this.transform.position = EventToFollow.transform.position;
        }
    }

    void Follow( Transform EventTransform )
    {
        EventToFollow = EventTransform;
    }
}
