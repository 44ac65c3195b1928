/*
 * A component whose Start and Update methods are empty.
 */
using UnityEngine;

public class DonotDestroyMono : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
