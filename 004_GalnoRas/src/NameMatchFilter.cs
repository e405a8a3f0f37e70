/// <summary>
/// A resolver rule that matches descriptors whose member name equals the given name, using
/// string.Equals (ordinal and case-sensitive), and whose mappings match the one or two TypeMappings
/// it was built with. Covers treats first as covered by second when the mappings match. Otherwise
/// it does so when only second has a matching rule and both have the same element type ids at each
/// position.
/// </summary>
internal sealed class NameMatchFilter : TypeFilteredResolver
{
    private readonly string name;

    internal NameMatchFilter(string name, TypeMapping mapping) : base(new TypeMapping[] { mapping })
    {
        this.name = name;
    }

    internal NameMatchFilter(string name, TypeMapping first, TypeMapping second) : base(new TypeMapping[] { first, second })
    {
        this.name = name;
    }

    protected sealed override bool IsMatch(DescriptorBase descriptor)
    {
        if (!string.Equals(descriptor.GetMemberName(), name))
        {
            return false;
        }
        return MatchesMappings(descriptor);
    }

    protected sealed override bool Covers(DescriptorBase first, DescriptorBase second)
    {
        if (MatchesMappings(first, second))
        {
            return true;
        }
        return !HasMatchingRule(first) && HasMatchingRule(second) && HaveSameElementTypes(first, second);
    }

    private bool HaveSameElementTypes(DescriptorBase first, DescriptorBase second)
    {
        // The loop runs over first's provider count, so second must have at least as many elements
        // at those positions.
        for (int i = 0; i < first.GetProviders().Length; i++)
        {
            if (GetElementAt(first, i).GetTypeId() != GetElementAt(second, i).GetTypeId())
            {
                return false;
            }
        }
        return true;
    }
}
