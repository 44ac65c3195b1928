using UnityEngine;

/// <summary>
/// A head portrait: avatar sprites are named by their avatar id.
/// </summary>
public class AvatorComponent : MonoBehaviour
{
    public void SetAvatorId(int id)
    {
        GetComponent<UISprite>().spriteName = id.ToString();
    }
}
