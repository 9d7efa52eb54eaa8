using System;
using UnityEngine;

public class CameraDirector : MonoBehaviour
{
    public GameObject Pivot;
    private float destinationX = -1;
    private float originalX;

    // Start is called before the first frame update
    void Start()
    {
        destinationX = -1;
    }

    // Update is called once per frame
    void Update()
    {
        // NaN means no move is pending, so Update stops sliding once the camera has arrived; -1
        // set in Start counts as a pending move.
        if (!float.IsNaN(destinationX))
        {
            Debug.Log("Destination: " + destinationX);
            // Moves at most 0.5 units per frame, so travel time depends on frame rate rather than
            // on Time.deltaTime.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(destinationX, transform.position.y, transform.position.z), 0.5f);

            Debug.Log("Destination: " + destinationX + "/Position: " + transform.position.x);
            // Exact equality holds because MoveTowards lands right on the target once the
            // remaining distance is under the step.
            if (Math.Abs(transform.position.x - destinationX) == 0)
            {
                Pivot.transform.position = new Vector3(destinationX, transform.position.y, transform.position.z);
                destinationX = float.NaN;
            }
        }
    }

    public void SetDestination(float x)
    {
        originalX = transform.position.x;
        // The destination is relative to where the camera is now, e.g. x = 10 at position 5
        // targets 15.
        destinationX = originalX + x;
        Debug.Log("New destination: " + destinationX);
    }

    public void GoBackToOriginalPosition()
    {
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        destinationX = float.NaN;
    }
}
