/// <summary>
/// Abstract color transform whose subclasses implement ApplyTransform on a float color array. The
/// base keeps an optional color matrix and a wrap mode, each paired with a presence flag. It also
/// holds three-element work vectors and an enabled flag that starts true.
/// </summary>
internal abstract class ColorTransformBase
{
    private adj colorMatrix;
    private bool hasColorMatrix;
    private bsv wrapMode;
    private bool hasWrapMode;
    private float[] channelScales;
    private IFloatBuffer matrixBuffer;
    protected bool isEnabled = true;
    private readonly float[] inputVector = new float[3];
    private readonly float[] outputVector = new float[3];
    protected float[] scratchVector = new float[3];
    public abstract void ApplyTransform(float[] color);
}
