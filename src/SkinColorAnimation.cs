/*
 * Runs skin color changes on transforms, one SkinColorItem per target. SetSkinColorAnimation
 * starts an item only if the target has none, and each frame Update advances started items and
 * removes those whose IsStart is false. Start must run before use to create the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinColorAnimation : MonoBehaviour
{
    public static SkinColorAnimation Instance;
    private List<SkinColorItem> ChangeList;
    private List<SkinColorItem> RemoveList;

    void Start()
    {
        Instance = this;
        ChangeList = new List<SkinColorItem>();
        RemoveList = new List<SkinColorItem>();
    }

    void Update()
    {
        foreach (SkinColorItem item in ChangeList)
        {
            if (item.IsStart)
                item.Update();
            else
                RemoveList.Add(item);
        }

        foreach (SkinColorItem item in RemoveList)
            ChangeList.Remove(item);
        RemoveList.Clear();
    }

    /// <summary>
    /// 设置一个角色动画
    /// </summary>
    public void SetSkinColorAnimation(Transform Target, Color ToColor, float LastTime)
    {
        // A request for a target already changing is dropped, not restarted.
        if (CheckExist(Target)) return;

        SkinColorItem item = new SkinColorItem();
        item.ChangeColor(Target, ToColor, LastTime);
        ChangeList.Add(item);
    }

    /// <summary>
    /// 判断该角色是否正在更换
    /// </summary>
    public bool CheckExist(Transform Target)
    {
        foreach (SkinColorItem item in ChangeList)
        {
            if (item.Owner == Target)
                return true;
        }
        return false;
    }
}
