/// <summary>
/// Two font variants; numbering starts at one, so the default zero matches no member.
/// </summary>
internal enum FontVariant : int
{
    Normal = 1,
    SmallCaps = 2,
}
