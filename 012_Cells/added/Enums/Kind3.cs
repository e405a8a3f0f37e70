// An enum of the library; its members are the ones its files use.
internal enum Kind3
{
    None,
    ExtGState,
    Font,
    Pattern,
    XObject,
    Shading
}
