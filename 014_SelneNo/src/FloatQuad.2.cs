/// <summary>
/// Holds four float values marked for serialization, each with a plain getter and setter; nothing
/// checks or relates the values.
/// </summary>
[Configuration(FormatKind.Serializable)]
internal sealed class FloatQuad
{
    [Serialized]
    private float first;

    [Serialized]
    private float second;

    [Serialized]
    private float third;

    [Serialized]
    private float fourth;

    /// <summary>
    /// The parameterless constructor, marked DefaultConstructor, leaves all four values at zero.
    /// </summary>
    [DefaultConstructor]
    public FloatQuad()
    {
    }

    public float GetFirst()
    {
        return this.first;
    }

    public void SetFirst(float value)
    {
        this.first = value;
    }

    public float GetSecond()
    {
        return this.second;
    }

    public void SetSecond(float value)
    {
        this.second = value;
    }

    public float GetThird()
    {
        return this.third;
    }

    public void SetThird(float value)
    {
        this.third = value;
    }

    public float GetFourth()
    {
        return this.fourth;
    }

    public void SetFourth(float value)
    {
        this.fourth = value;
    }
}
