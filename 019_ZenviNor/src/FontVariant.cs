///<summary>
/// Font variant.
///</summary>
internal enum FontVariant : int
{
    ///<summary>
    /// Normal characters.
    ///</summary>
    Normal = 1,

    ///<summary>
    /// Small caps.
    ///</summary>
    SmallCaps = (1 << 1),
}
