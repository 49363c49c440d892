// Stands in for NGUI's UIDrawCall: only its clipping modes are used.
public class UIDrawCall
{
    public enum Clipping
    {
        None,
        TextureMask,
        SoftClip,
        ConstrainButDontClip,
    }
}
