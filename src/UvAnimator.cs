using UnityEngine;

public class UvAnimator : MonoBehaviour {

    public float tileX = 24;
    public float tileY = 1;
    public float fps = 10;

    void Update()
    {
        int temp = (int)(Time.time * fps);
        // The frame index wraps over tileX*tileY cells, e.g. 24x1 tiles at 10 fps: at time 3.0, 30
        // % 24 gives frame 6.
        temp %= ((int)(tileX * tileY));

        Vector2 uvAnimationRate = new Vector2(1.0f / tileX, 1.0f / tileY);
        int uIndex = (int)(temp % tileX);
        int vIndex = (int)(temp / tileX);

        Vector2 uvOffset = new Vector2((float)(uIndex * uvAnimationRate.x), (float)(vIndex * uvAnimationRate.y));
        renderer.material.SetTextureOffset("_MainTex", uvOffset);
        renderer.material.SetTextureScale("_MainTex", uvAnimationRate);
    }
}
