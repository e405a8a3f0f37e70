/// <summary>
/// Record holding a state payload, a label and an enabled flag.
/// </summary>
internal sealed class ValueHolder : RecordBase
{
    public StateHolder Payload { get; set; }

    public string Label { get; set; }

    public bool Enabled { get; set; }

    /// <summary>
    /// Value 1 identifies this record and must differ from TextValueHolder's 0.
    /// </summary>
    public override byte RecordType
    {
        get { return 1; }
    }
}
