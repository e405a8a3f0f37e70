/// <summary>
/// Holds five text lines as internal fields, each null until assigned.
/// </summary>
internal sealed class AddressBlock
{
    internal AddressBlock()
    {
    }

    internal string Line1;
    internal string Line2;
    internal string Line3;
    internal string Line4;
    internal string Line5;
}
