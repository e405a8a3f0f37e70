/// <summary>
/// Describes a DWG text-style node whose properties are method pairs: the no-argument call reads a
/// value and the one-argument overload writes it.
/// </summary>
[Tag]
internal interface ITextStyleNode : IDwgObject, DatabaseObject, ICadHandleOwner
{
    System.Collections.Generic.List<ITextStyleNode> Children();
    void Children(System.Collections.Generic.List<ITextStyleNode> value);
    int Spacing();
    void Spacing(int value);
    /// <summary>
    /// Revision is nullable, so a node may carry no revision at all.
    /// </summary>
    int? Revision();
    void Revision(int? value);
    string Caption();
    void Caption(string value);
    double Scale();
    void Scale(double value);
    string Label();
    void Label(string value);
    short Offset();
    void Offset(short value);
    int Weight();
    void Weight(int value);
    byte[] Payload();
    void Payload(byte[] value);
    ShapeKind2 Kind();
    void Kind(ShapeKind2 value);
    VisibilityState Visibility();
    void Visibility(VisibilityState value);
    short Extent();
    void Extent(short value);
    string Hyperlink();
    void Hyperlink(string value);
    /// <summary>
    /// Mode has a reader but no writer, so its value cannot be changed through this interface.
    /// </summary>
    DxfEntityType Mode();
    byte Flags();
    void Flags(byte value);
    int Index();
    void Index(int value);
    bool Locked();
    void Locked(bool value);
    bool Pinned();
    void Pinned(bool value);
    bool Archived();
    void Archived(bool value);
    bool Selected();
    void Selected(bool value);
    byte Level();
    void Level(byte value);
}
