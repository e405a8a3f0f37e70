/// <summary>
/// Holds five independent references, each exposed through a paired getter and setter: a label
/// string plus LayoutOptions3, DocumentSettingsSet, SectionReferences and ServiceContainer
/// instances. No method validates the values or links one to another. Each getter returns whatever
/// its setter last stored, or null if it was never called.
/// </summary>
internal sealed class ProviderSet : PropertyHolderBase
{
    private string label;
    private LayoutOptions3 channel;
    private DocumentSettingsSet provider;
    private SectionReferences handler;
    private ServiceContainer sink;

    public ProviderSet()
    {
    }

    internal string Label()
    {
        return label;
    }

    internal void Label(string value)
    {
        label = value;
    }

    internal LayoutOptions3 Channel()
    {
        return channel;
    }

    internal void Channel(LayoutOptions3 value)
    {
        channel = value;
    }

    internal DocumentSettingsSet Provider()
    {
        return provider;
    }

    internal void Provider(DocumentSettingsSet value)
    {
        provider = value;
    }

    internal SectionReferences Handler()
    {
        return handler;
    }

    internal void Handler(SectionReferences value)
    {
        handler = value;
    }

    internal ServiceContainer Sink()
    {
        return sink;
    }

    internal void Sink(ServiceContainer value)
    {
        sink = value;
    }
}
