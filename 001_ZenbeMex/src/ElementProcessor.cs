/// <summary>
/// Dispatches on the kind of the current input item. Comments, whitespace and declarations are
/// skipped. A start element is read and then reported through OnStart, and an end element is
/// skipped and then reported through OnEnd. End of input, or any kind the switch does not list,
/// leaves the stream where it is.
/// </summary>
internal sealed class ElementProcessor : ElementProcessorBase
{
    public ElementProcessor()
    {
    }

    internal override void ProcessElement(AttributeBase stream, ElementSink semantic_action)
    {
        switch (stream.GetKind())
        {
            case AttributeKind.Comment:
                stream.Skip();
                break;
            case AttributeKind.StartElement:
                ReadElement(stream);
                semantic_action.OnStart();
                break;
            case AttributeKind.EndElement:
                stream.Skip();
                semantic_action.OnEnd();
                break;
            case AttributeKind.Whitespace:
            case AttributeKind.Declaration:
                stream.Skip();
                break;
            case AttributeKind.EndOfInput:
                break;
        }
    }
}
