/// <summary>Rule that matches a qualified name exactly.</summary>
internal sealed class ExactNameRule : NamespacedNameBase
{
    
    /// <summary>Determines whether the qualified name of the reader equals the category.</summary>
    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore treader, string strErrorMsg)
    {
        // A reader without a qualified name never matches.
        if (!HasQualifiedName(treader))
            return false;
        // string.Equals on two strings is ordinal and case-sensitive, so names differing only in
        // case do not match.
        return string.Equals(ResolveQualifiedName(treader), this.GetCategory());
    }

    
    /// <summary>Gets the rule label.</summary>
    public override string GetLabel()
    {
        return StringDecoder.DecodeString(312677356) + this.GetCategory();
    }

    
    /// <summary>Gets the rule version.</summary>
    public override short GetVersion()
    {
        return (short) 5;
    }

    
    /// <summary>Gets the rule priority.</summary>
    public override int GetPriority() => 100;
}
