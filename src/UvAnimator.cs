/*
 * Flipbook animation that steps the main texture's offset and scale through a tileX by tileY
 * sprite sheet at fps frames per second.
 */
using UnityEngine;

public class UvAnimator : MonoBehaviour {

    public float tileX = 24;
    public float tileY = 1;
    public float fps = 10;

    void Update()
    {
        int frame = (int)(Time.time * fps);
        frame %= ((int)(tileX * tileY));

        Vector2 tileSize = new Vector2(1.0f / tileX, 1.0f / tileY);
        // Example with tileX 4 and tileY 2 at frame 5: u is 1, v is 1 (5/4 truncated), and the
        // offset is (0.25, 0.5).
        int uIndex = (int)(frame % tileX);
        int vIndex = (int)(frame / tileX);

        Vector2 uvOffset = new Vector2(uIndex * tileSize.x, vIndex * tileSize.y);
        renderer.material.SetTextureOffset("_MainTex", uvOffset);
        renderer.material.SetTextureScale("_MainTex", tileSize);
    }
}
