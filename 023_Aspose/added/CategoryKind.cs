/// <summary>
/// The kind a <see cref="CategoryAttribute"/> marks its target with; the members are those its uses name.
/// </summary>
internal enum CategoryKind
{
    Baseline,
    Class,
    Collection,
    Configuration,
    Container,
    Data,
    DotNet,
    Element,
    Encoder,
    ExtendedData,
    Image,
    Internal,
    MarkAll,
    Memory,
    Resource,
    Serializable,
    Storage,
    Style,
    Tiff,
}
