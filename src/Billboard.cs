/*
 * Each frame, turns this object to face the main camera horizontally, by looking at the camera's
 * position lowered to the object's own height.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Camera cameraToLookAt;

    private Transform m_Transform;

    private void Start()
    {
        this.cameraToLookAt = Camera.main;
        this.m_Transform = base.transform;
    }

    private void Update()
    {
        Vector3 toCamera = this.cameraToLookAt.transform.position - this.m_Transform.position;
        toCamera.x = (toCamera.z = 0f);
        this.m_Transform.LookAt(this.cameraToLookAt.transform.position - toCamera);
    }
}
