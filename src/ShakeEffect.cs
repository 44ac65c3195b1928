/*
 * Jitters transforms in place for a short time and then restores them. ShakeEffect keeps one
 * ShakeItem per target: Shake reuses or adds the item and restarts it, and each frame Update
 * advances every item and drops those reporting idle. Start must run before Shake, since it
 * creates the lists and sets Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeEffect : MonoBehaviour
{
    public static ShakeEffect Instance;

    //对象震动
    private static List<ShakeItem> ShakeList;
    private List<ShakeItem> RemoveList;

	
    // Use this for initialization
	void Start () {
        Instance = this;
        ShakeList = new List<ShakeItem>();
        RemoveList = new List<ShakeItem>();
	}
	
	// Update is called once per frame
	void Update () {


        #region 对象震动
        // Idle items are collected first and removed after the loop, because changing ShakeList
        // inside foreach would throw.
        foreach (ShakeItem item in ShakeList)
        {
            if (!item.Update())
                RemoveList.Add(item);
        }
        foreach (ShakeItem item in RemoveList)
        {
            ShakeList.Remove(item);
        }
        RemoveList.Clear();
        #endregion
    }

    public void Shake(Transform Target, float _shake_intensity = 0.002f, float _shake_decay = 0.0002f)
    {
        // A target already shaking restarts its own item, which keeps the resting pose.
        ShakeItem item = ShakeList.Find(shaking => shaking.Target == Target);
        if (item == null)
        {
            item = new ShakeItem();
            ShakeList.Add(item);
        }
        item.Shake(Target, _shake_intensity, _shake_decay);
    }

}

public class ShakeItem
{
    private Vector3 originPosition;
    private Quaternion originRotation;
    public float shake_decay;
    public float shake_intensity;
    bool shaking = false;



    private Transform _transform;

    public Transform Target
    {
        get { return _transform; }
    }


    public bool Update()
    {
        // Returns false only once shaking has stopped, so an item that finishes this frame still
        // reports active and is removed on the next one.
        if (!shaking)
            return false;

        if (shake_intensity > 0)
        {
            _transform.localPosition = originPosition + Random.insideUnitSphere * shake_intensity;
            _transform.localRotation = new Quaternion(
            originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
            originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
            originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
            originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
            // Intensity drops by decay each frame; with ShakeEffect's defaults 0.002 and 0.0002
            // the jitter lasts about ten frames before the pose is restored.
            shake_intensity -= shake_decay;
        }
        else
        {
            shaking = false;
            _transform.localPosition = originPosition;
            _transform.localRotation = originRotation;
        }
        return true;
    }

    public void Shake(Transform ShakeTarget, float _shake_intensity = 0.1f, float _shake_decay = 0.002f)
    {
        _transform = ShakeTarget;
        // The resting pose is captured only when idle, so restarting mid-shake does not record a
        // jittered pose as the origin.
        if (!shaking)
        {
            originPosition = _transform.localPosition;
            originRotation = _transform.localRotation;
        }

        shaking = true;
        shake_intensity = _shake_intensity;
        shake_decay = _shake_decay;
    }

    
}
