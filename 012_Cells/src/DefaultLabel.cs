/// <summary>
/// A section label whose name is fixed at construction to one constant.
/// </summary>
internal sealed class DefaultLabel : LabelBase
{
    internal DefaultLabel(Section2 section) : base(section)
    {
        name = "OIDDigestPropertySignature";
    }
}
