/// <summary>
/// Record holding a text value.
/// </summary>
internal sealed class TextValueHolder : RecordBase
{
    public string Text { get; set; }

    /// <summary>
    /// Value 0 identifies this record and must differ from ValueHolder's 1.
    /// </summary>
    public override byte RecordType
    {
        get { return 0; }
    }
}
