/// <summary>
/// The kind a <see cref="CodecAttribute"/> or <see cref="MarkerAttribute"/> marks its target with.
/// </summary>
internal enum MarkerKind
{
    Class,
    Members,
    Fields,
    Inherited,
    Named,
    Serializable,
    Options,
    Int32,
    SystemDrawing,
    Storage,
    Simple,
    Png,
    Ma,
    Keyed,
    Jpeg,
    Gif,
    Data,
    Application,
    Abstract,
}
