/// <summary>
/// Matches an element against a required direction value, one of three accepted values checked in
/// the constructor. The effective value is taken from the nearest element, itself or an ancestor,
/// whose attribute holds an accepted value, or the third value when none does. A match is an exact
/// equality, or the effective value being the third value while the first is required.
/// </summary>
internal sealed class NameMatcher : MimeTypeCheckBase
{
    private string direction;

    public NameMatcher(string direction) : base(StringDecoder.DecodeString(312677290))
    {
        if (StringDecoder.DecodeString(312695968) != direction
            && StringDecoder.DecodeString(312695990) != direction
            && StringDecoder.DecodeString(312694298) != direction)
        {
            // Any value outside the three accepted ones is rejected at construction, so direction
            // always holds one of them.
            throw new SelectorArgumentException(direction);
        }

        this.direction = direction;
    }

    public override bool Matches(IDocumentStore element, string argument)
    {
        // The argument parameter is not used; only the element's resolved value counts.
        string actual = FindDirection(element);
        if (actual.Equals(direction))
        {
            return true;
        }

        if (actual.Equals(StringDecoder.DecodeString(312694298)) && direction.Equals(StringDecoder.DecodeString(312695968)))
        {
            return true;
        }

        return false;
    }

    private static string FindDirection(IDocumentStore element)
    {
        // An attribute holding anything other than the accepted values is ignored and the search
        // continues upward.
        if (element.HasAttribute(StringDecoder.DecodeString(312677281)))
        {
            string value = element.GetAttribute(StringDecoder.DecodeString(312677281));
            if (StringDecoder.DecodeString(312695968) == value
                || StringDecoder.DecodeString(312695990) == value
                || StringDecoder.DecodeString(312694298) == value)
            {
                return value;
            }
        }

        // Recursion stops at the first parent that is missing or is not an element node.
        if (element.GetParent() != null && element.GetParent().GetNodeKind() == NodeKind.Element)
        {
            return FindDirection(element.GetParent() as IDocumentStore);
        }

        return StringDecoder.DecodeString(312694298);
    }

    public override string GetLabel()
    {
        return string.Format(StringDecoder.DecodeString(312677361), StringDecoder.DecodeString(312677290), direction);
    }
}
