using System.Collections.Generic;

internal abstract class FloatBufferProcessor
{
    protected float[] inputBuffer;
    protected float[] outputBuffer;
    protected float[] tempBuffer;
    protected float[] values;

    public FloatBufferProcessor(float[] scanline, float[] tmpScanline)
    {
        this.inputBuffer = scanline;
        this.outputBuffer = tmpScanline;
    }

    /// <summary>
    /// Processes the buffer passed to the constructor.
    /// </summary>
    public virtual void Process(int resLevel)
    {
        Process(resLevel, inputBuffer);
    }

    public abstract void Process(int resLevel, float[] scanline);

    /// <summary>
    /// Returns a copy. Subclasses must set values first, because a null array makes the List
    /// constructor throw.
    /// </summary>
    public List<float> GetValues()
    {
        return new List<float>(values);
    }
}
