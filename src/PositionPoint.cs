using UnityEngine;

/// <summary>
/// Marks a formation slot object (L_1X1 … R_3X3) that AssistTool.FindPositionPoints collects.
/// </summary>
public class PositionPoint : MonoBehaviour
{
}
