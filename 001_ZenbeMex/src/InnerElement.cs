/// <summary>
/// Writes an image shape as an embedded object. The shape's bytes and alternative text are captured
/// at construction, and BeforeWrite emits those raw bytes. WriteContent writes a header dictionary
/// whose SIZE equals the number of bytes written and whose ClassName is the alternative text.
/// </summary>
internal class InnerElement : BinaryBlockWriter
{
    private readonly byte[] data;
    private readonly string alternativeText;

    /// <summary>
    /// Initializes a new instance of the <see cref="InnerElement"/> class.
    /// </summary>
    public InnerElement(ElementContext owner, ImageShape shape)
        : base(owner)
    {
        data = shape.GetData();
        alternativeText = shape.GetAlternativeText();
    }

    protected override void BeforeWrite()
    {
        Output().Write(data, 0, data.Length);
    }

    internal override void WriteContent(IBinaryWriter factory)
    {
        factory.WriteStringEntry("OBJECTHEADER", "OBJECT_START");
        factory.cnqi("ClassName", alternativeText);
        factory.cnqf("DATA");
        factory.BeginDictionary();
        factory.WriteIntEntry("SIZE", data.Length);
        factory.WriteBoolEntry("PAYLOAD", bxgp().GetThemeSet().cofj());
        factory.EndDictionary();
    }
}
