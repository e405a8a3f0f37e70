/*
 * Holds a relationship target made of optional text, a ScopeToken mode and a required name. The
 * name is either a KeyInfo or a GeneralName, kept in one field. Instances come from the
 * constructors or from static factories that build them from an object or a SourceStream via
 * ArgumentList. Serialize turns the three parts into a tagged collection. The typed getters return
 * null when the stored name is of the other kind.
 */
#pragma warning disable
internal sealed partial class PartRelationship : NodeBase2
{
    private readonly ByteToken targetText;
    
    private readonly ScopeToken targetMode;
    
    private readonly NodeBase2 targetName;
    
    public PartRelationship(string text, ScopeToken mode, KeyInfo name)
    {
        // Null text is allowed and leaves targetText null, so GetTargetString returns null; a null
        // name throws ArgumentNullException.
        targetText = text == null ? null : new ByteToken(text, true);
        targetMode = mode;
        targetName = name ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077943001));
    }
    
    public PartRelationship(string text, ScopeToken mode, GeneralName name)
    {
        targetText = text == null ? null : new ByteToken(text, true);
        targetMode = mode;
        targetName = name ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077942948));
    }
    
    public static PartRelationship FromObject(object source)
    {
        // Null yields null and an existing instance is returned unchanged; anything else is parsed
        // through ArgumentList.
        if (source == null)
        {
            return null;
        }
        if (source is PartRelationship result)
        {
            return result;
        }
        return new PartRelationship(ArgumentList.GetInstance(source));
    }
    
    public static PartRelationship FromSource(SourceStream source, bool isExplicit)
    {
        return new PartRelationship(ArgumentList.GetInstance(source, isExplicit));
    }
    
    public static PartRelationship FromSourceLenient(SourceStream source, bool isExplicit)
    {
        // Differs from FromSource only in calling ArgumentList.GetInstanceLenient.
        return new PartRelationship(ArgumentList.GetInstanceLenient(source, isExplicit));
    }
    
    public string GetTargetString()
    {
        return targetText?.GetText();
    }
    
    public ScopeToken GetTargetMode()
    {
        return targetMode;
    }
    
    public GeneralName GetTargetAsTwk()
    {
        // Returns null when the target is a KeyInfo; GetTargetAsMyo is the mirror case.
        return targetName as GeneralName;
    }
    
    public KeyInfo GetTargetAsMyo()
    {
        return targetName as KeyInfo;
    }
    
    public override AsnObject Serialize()
    {
        // Adds three items tagged 1, 2 and 3, in that order; the name goes in through a
        // CurveFactory wrapper.
        ItemList5 items = new ItemList5(3);
        items.Add(true, 1, targetText);
        items.Add(true, 2, targetMode);
        items.Add(new CurveFactory(true, 3, targetName));
        return new ValueCollection2(items);
    }
    
    private static NodeBase2 ToTarget(NodeBase2 node)
    {
        // GeneralName is tried first, so a node that both conversions accept becomes a
        // GeneralName. A node that neither accepts throws ArgumentException naming its type.
        GeneralName generalName = GeneralName.FromName(node);
        if (generalName != null)
        {
            return generalName;
        }
        KeyInfo keyInfo = KeyInfo.FromName(node);
        if (keyInfo != null)
        {
            return keyInfo;
        }
        throw new System.ArgumentException(StringTable2.Lookup(-2077908920) + TypeNameFormatter2.GetTypeName(node), StringTable2.Lookup(-2077942967));
    }
    
    private static NodeBase2 ReadTarget(SourceStream source, bool isExplicit)
    {
        // Reads one object from the stream and converts it with ToTarget, so an unsupported object
        // throws.
        return ToTarget(source.ReadObject());
    }
}
