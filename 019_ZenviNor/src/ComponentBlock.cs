/// <summary>
/// Stores six byte components.
/// </summary>
internal sealed class ComponentBlock
{
    /// <summary>
    /// Six independent byte fields with no packing or check between them; each setter takes any
    /// byte value.
    /// </summary>
    private byte component1;
    private byte component2;
    private byte component3;
    private byte component4;
    private byte component5;
    private byte component6;

    /// <summary>
    /// Gets the first component.
    /// </summary>
    /// <returns>The first component.</returns>
    public byte GetComponent1()
    {
        return this.component1;
    }

    /// <summary>
    /// Sets the first component.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetComponent1(byte value)
    {
        this.component1 = value;
    }

    /// <summary>
    /// Gets the second component.
    /// </summary>
    /// <returns>The second component.</returns>
    public byte GetComponent2()
    {
        return this.component2;
    }

    /// <summary>
    /// Sets the second component.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetComponent2(byte value)
    {
        this.component2 = value;
    }

    /// <summary>
    /// Gets the third component.
    /// </summary>
    /// <returns>The third component.</returns>
    public byte GetComponent3()
    {
        return this.component3;
    }

    /// <summary>
    /// Sets the third component.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetComponent3(byte value)
    {
        this.component3 = value;
    }

    /// <summary>
    /// Gets the fourth component.
    /// </summary>
    /// <returns>The fourth component.</returns>
    public byte GetComponent4()
    {
        return this.component4;
    }

    /// <summary>
    /// Sets the fourth component.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetComponent4(byte value)
    {
        this.component4 = value;
    }

    /// <summary>
    /// Gets the fifth component.
    /// </summary>
    /// <returns>The fifth component.</returns>
    public byte GetComponent5()
    {
        return this.component5;
    }

    /// <summary>
    /// Sets the fifth component.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetComponent5(byte value)
    {
        this.component5 = value;
    }

    /// <summary>
    /// Gets the sixth component.
    /// </summary>
    /// <returns>The sixth component.</returns>
    public byte GetComponent6()
    {
        return this.component6;
    }

    /// <summary>
    /// Sets the sixth component.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetComponent6(byte value)
    {
        this.component6 = value;
    }
}
