/// <summary>
/// Reads a JSON value into a plain object, producing either a JsonElement or a JsonNode depending
/// on the options' unknown-type handling. Read only parses the value. TryRead parses the same way,
/// but under Preserve reference handling it also offers the parsed value to ReferenceResolution,
/// which may return a referenced object in its place. The constructor marks the converter as
/// polymorphic, and it reports the default converter strategy.
/// </summary>
internal sealed class ObjectValueConverter
    : ValueConverter
{
    public ObjectValueConverter()
    {
        SetCanBePolymorphic(true);
    }

    public override object Read(ref JsonReader reader, System.Type typeToConvert, SerializerOptions options)
    {
        if (options.GetUnknownTypeHandling() == UnknownTypeHandling.Element)
        {
            return JsonElement.ParseValue(ref reader);
        }
        // Every handling setting other than Element comes here, with typeToConvert and options
        // passed on unchanged.
        return JsonNodeConverter.GetInstance().Read(ref reader, typeToConvert, options);
    }

    internal override bool TryRead(ref JsonReader reader, System.Type typeToConvert, SerializerOptions options, [Scoped] ref ReadState state, out object value)
    {
        JsonElement element;
        object referenced;
        if (options.GetUnknownTypeHandling() == UnknownTypeHandling.Element)
        {
            element = JsonElement.ParseValue(ref reader);
            // Resolution is tried only in Preserve mode and only after the whole element is
            // parsed; when it yields nothing, the element itself is returned.
            if (options.ReferenceHandling == ReferenceHandlingMode.Preserve && ReferenceResolution.TryResolveElementReference(ref reader, ref state, element, out referenced))
            {
                value = referenced;
            }
            else
            {
                value = element;
            }
            return true;
        }

        JsonNode node = JsonNodeConverter.GetInstance().Read(ref reader, typeToConvert, options);

        if (options.ReferenceHandling == ReferenceHandlingMode.Preserve && ReferenceResolution.TryResolveNodeReference(ref reader, ref state, node, out referenced))
        {
            value = referenced;
        }
        else
        {
            value = node;
        }
        // Both paths report success, so any read failure has to come out of the parse calls, not
        // from a false return.
        return true;
    }

    internal override ConverterStrategy GetConverterStrategy(TypeContext context)
    {
        return ConverterStrategy.CreateDefault();
    }
}
