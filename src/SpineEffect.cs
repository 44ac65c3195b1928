/*
 * Shows a pooled battle effect under the spine camera for a fixed time. The constructor requests
 * the instance from the pool, and the spawn callback places it on the show layer with the
 * configured transform. Update returns false and despawns once LastTime seconds have passed.
 */
using UnityEngine;
using Spine.Unity;
public class SpineEffect:SpineInterface
{
    private Transform Display;
    private SpineEffectData SpineConfig;
    private float StartTime;
    public SpineEffect(SpineEffectData Config)
    {
        SpineConfig = Config;
        InitData();
        StartTime = Time.time;
    }

    public bool Update()
    {
        if (Time.time - StartTime >= SpineConfig.LastTime)
        {
            Dispose();
            return false;
        }
        return true;
    }
    
    private void InitData()
    {
        PoolTool.Spawn(SpineConfig.EffectResName, SpinePlayManager.Instance.ShowCamera.transform, ResType.BattleEffect, (tran) =>
        {
            Display = tran;
            OtherUtil.ChangeLayer(Display, SpinePlayManager.SHOW_LAYER);
            Display.position = new Vector3(SpineConfig.X, SpineConfig.Y, SpineConfig.Z);
            Display.rotation = Quaternion.Euler(new Vector3(SpineConfig.RotationX, SpineConfig.RotationY, SpineConfig.RotationZ));
            Display.localScale = new Vector3(SpineConfig.ScaleX, SpineConfig.ScaleY, SpineConfig.ScaleZ);
        });
    }

    public void Dispose()
    {
        // Despawns the transform that the spawn callback stored in Display.
        PoolTool.Despawn(Display);
    }
}
