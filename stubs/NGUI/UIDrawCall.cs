// Stands in for NGUI's UIDrawCall: one batch of a panel's widgets, drawn at its render queue.
public class UIDrawCall
{
    public enum Clipping { None, SoftClip }

    public int renderQueue;
    public int depth;
}
