[Tag]
internal sealed class LabelProvider2 : ComponentHolder3
{
    /// <summary>
    /// Returns the same decoded constant on every call.
    /// </summary>
    public override string Label
    {
        get { return StringDecoder.DecodeString(312958086); }
    }
}
