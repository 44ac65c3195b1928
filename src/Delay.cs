/*
 * Hides its GameObject on Start and shows it again after delayTime seconds using Invoke.
 */
using UnityEngine;

public class Delay : MonoBehaviour {

    public float delayTime = 1f;
    // Use this for initialization
    void Start()
    {
        gameObject.SetActiveRecursively(false);
        Invoke("DelayFunc", delayTime);
    }

    void DelayFunc()
    {
        gameObject.SetActiveRecursively(true);
    }
   
}
