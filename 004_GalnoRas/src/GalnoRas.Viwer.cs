internal sealed partial class TaggedChoice2 : AsnEncodable, IAsn1Choice {
    private readonly GeneralName primaryName;
    private readonly GeneralName secondaryName;
    private TaggedChoice2(Asn1TaggedObject tagged) {
        // The tagged object's Size() result, cast to ChoiceTag, chooses which name is filled while
        // the other stays null; any other value throws ArgumentException naming that number.
        switch ((TaggedChoice2.ChoiceTag)tagged.Size()) {
        case TaggedChoice2.ChoiceTag.Primary:
            primaryName = GeneralName.GetInstance(tagged, true);
            return;
        case TaggedChoice2.ChoiceTag.Secondary:
            secondaryName = GeneralName.GetInstance(tagged, true);
            return;
        }
        throw new System.ArgumentException("unknown tag: " + tagged.Size());
    }
}
