/*
 * Adds a CameraShake to the main camera on first use and drives it from Update. Each Shake call
 * replaces the running parameters and restarts the phase, and the rest pose is captured only when
 * no shake is running. The offset is a decaying sine applied to local position and rotation, and
 * when the phase passes the swing count the pose is restored.
 */
using UnityEngine;

/// <summary>
/// Shakes the main camera: maxShakeNum swings at shakeSpeed swings a second, each swing
/// decayPercent smaller than the one before, then the camera goes back where it was.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private int m_ShakeNum;
    private Vector3 m_PosOffset;
    private Vector3 m_RotOffset;
    private float m_Speed;
    private float m_Decay;
    private float m_Phase;
    private Vector3 m_OriginPos;
    private Quaternion m_OriginRot;
    private bool m_Shaking;

    public static void Shake(int maxShakeNum, Vector3 posOffset, Vector3 rotOffset, float shakeSpeed, float decayPercent)
    {
        Camera camera = Camera.main;
        if (camera == null || maxShakeNum <= 0 || shakeSpeed <= 0) return;
        CameraShake shake = camera.GetComponent<CameraShake>();
        if (shake == null) shake = camera.gameObject.AddComponent<CameraShake>();
        // Taking the rest pose only when idle keeps a shake started mid-shake from treating an
        // offset pose as rest.
        if (!shake.m_Shaking)
        {
            shake.m_OriginPos = shake.transform.localPosition;
            shake.m_OriginRot = shake.transform.localRotation;
        }
        shake.m_ShakeNum = maxShakeNum;
        shake.m_PosOffset = posOffset;
        shake.m_RotOffset = rotOffset;
        shake.m_Speed = shakeSpeed;
        shake.m_Decay = decayPercent;
        shake.m_Phase = 0;
        shake.m_Shaking = true;
    }

    void Update()
    {
        if (!m_Shaking) return;
        m_Phase += Time.deltaTime * m_Speed;
        // With a speed of 10, after 0.25 seconds the phase is 2.5, which is swing 2.
        int swing = (int)m_Phase;
        if (swing >= m_ShakeNum)
        {
            transform.localPosition = m_OriginPos;
            transform.localRotation = m_OriginRot;
            m_Shaking = false;
            return;
        }
        // One sine cycle per swing, scaled by (1 - decay) to the power of the swing; with a decay
        // of 0.2 on swing 2, the peak is 0.64 of the offsets.
        float amount = Mathf.Pow(1f - m_Decay, swing) * Mathf.Sin(m_Phase * 2f * Mathf.PI);
        transform.localPosition = m_OriginPos + m_PosOffset * amount;
        transform.localRotation = m_OriginRot * Quaternion.Euler(m_RotOffset * amount);
    }
}
