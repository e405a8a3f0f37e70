/// <summary>
/// The kind an <see cref="ArrayLayoutAttribute"/> marks its target with; the members are those its uses name.
/// </summary>
internal enum ClassKind
{
    Standard,
    Sealed,
    Sequential,
    Abstract,
    Array,
    Class,
    Collection,
    Data,
    Interface,
    OptIn,
    Reference,
}
