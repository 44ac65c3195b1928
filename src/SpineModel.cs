/*
 * Shows a pooled Spine skeleton under the spine camera for a fixed time, loaded as a battle spine
 * resource. The spawn callback places it on the show layer with the configured transform and
 * resets its SkeletonAnimation. Update returns false and despawns once LastTime seconds have
 * passed.
 */
using UnityEngine;
using Spine.Unity;
public class SpineModel : SpineInterface
{
    private Transform Display;
    private SpineModelData SpineConfig;
    private float StartTime;
    public SpineModel(SpineModelData Config)
    {
        SpineConfig = Config;
        InitData();
        // The clock starts right after the spawn request, so LastTime counts from construction
        // whether or not loading has finished.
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
        PoolTool.Spawn(SpineConfig.EffectResName, SpinePlayManager.Instance.ShowCamera.transform, ResType.BattleSpine, (tran) =>
        {
            Display = tran;
            OtherUtil.ChangeLayer(Display, SpinePlayManager.SHOW_LAYER);
            Display.position = new Vector3(SpineConfig.X, SpineConfig.Y, SpineConfig.Z);
            Display.rotation = Quaternion.Euler(new Vector3(SpineConfig.RotationX, SpineConfig.RotationY, SpineConfig.RotationZ));
            Display.localScale = new Vector3(SpineConfig.ScaleX, SpineConfig.ScaleY, SpineConfig.ScaleZ);

            // 对象池加载存在问题，回收后spine动画状态机数据没有重置。
            SkeletonAnimation spine = Display.GetComponentInChildren<SkeletonAnimation>();
            spine.Reset();

        });
    }

    public void Dispose()
    {
        PoolTool.Despawn(Display);
    }
}
