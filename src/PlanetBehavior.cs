/*
 * Each frame spins the object about its up axis and orbits it around the world origin, both scaled
 * by frame time.
 */
using UnityEngine;

public class PlanetBehavior : MonoBehaviour
{
    public float PlanetRotateSpeed = 2f;
    public float OrbitRotationSpeed = 0.5f;
    public Planet Planet;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(transform.up * this.PlanetRotateSpeed * Time.deltaTime);
        transform.RotateAround(Vector3.zero, Vector3.up, this.OrbitRotationSpeed * Time.deltaTime);
    }
}
