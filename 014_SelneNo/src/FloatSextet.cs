/// <summary>
/// Immutable holder of six floats tagged with the Matrix primitive kind; each accessor returns its
/// constructor argument unchanged.
/// </summary>
internal sealed class FloatSextet : ItemBase
{
    private readonly float first;
    private readonly float second;
    private readonly float third;
    private readonly float fourth;
    private readonly float fifth;
    private readonly float sixth;

    public FloatSextet(float first, float second, float third, float fourth, float fifth, float sixth)
        : base(PrimitiveKind.Matrix)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
        this.fifth = fifth;
        this.sixth = sixth;
    }

    public float Sixth()
    {
        return sixth;
    }

    public float Fifth()
    {
        return fifth;
    }

    public float Fourth()
    {
        return fourth;
    }

    public float Third()
    {
        return third;
    }

    public float Second()
    {
        return second;
    }

    public float First()
    {
        return first;
    }

    /// <summary>
    /// Formats First through Sixth, in that order, with the decoded format string and
    /// SizedStyleKey.Culture rather than the thread culture.
    /// </summary>
    public override string ToString()
        => string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638463), First(), Second(), Third(), Fourth(), Fifth(),
            Sixth());
}
