/// <summary>
/// Dispatches parsed option names. Two names create a header or footer, two read property values
/// into the section properties, and one goes to the owner, which SetOwner must supply before that
/// option arrives. AddHeaderFooter fills a new header/footer between writer.dzap(true) and
/// dzap(false), sets its link flag, and passes it to dzap with the parent section.
/// </summary>
internal sealed class HeaderFooterHandler : ShapeOptionsParser
{
    [ZenbeMex.XAttr.LinkAttribute]
    private FieldWriter2 owner;

    protected override void ApplyOption(string name, DocumentWriter3 writer, SectionProperties properties, bool flag1, bool flag2)
    {
        if (name == StringTable2.Lookup(-2076660758) || name == StringTable2.Lookup(-2076660768))
        {
            HeaderFooterHandler.AddHeaderFooter(writer);
        }
        else if (name == StringTable2.Lookup(-2076409054) || name == StringTable2.Lookup(-2076409007))
        {
            SettingsLoader2.ReadPropertyValues(writer, name, (PropertyMap)properties);
        }
        else if (name == StringTable2.Lookup(-2076270647))
        {
            owner.dtef(properties, writer);
        }
    }
    internal void SetOwner(FieldWriter2 owner) => this.owner = owner;
    internal static void AddHeaderFooter(DocumentWriter3 writer)
    {
        if (writer.dzbn())
        {
            writer.akhr().FlushWarning();
        }
        else
        {
            ZenbeMex.Paragraph parentNode = writer.dzba() as ZenbeMex.Paragraph;
            // The current node is either a paragraph, whose story is cast to Body, or is itself
            // cast to Body; any other node makes the explicit cast throw InvalidCastException.
            ZenbeMex.Section parentSection = (parentNode != null ? (ZenbeMex.Body)parentNode.ParentStory : (ZenbeMex.Body)(object)writer.dzba()).ParentSection;
            ReaderBase2 reader = writer.akhr();
            string tagName = StringTable2.Lookup(-2076660758);
            bool matchesTag = reader.GetLocalName() == tagName;
            ZenbeMex.HeaderFooterType type = DocumentEnumMapper.ParseHeaderFooterType(reader.GetAttribute(StringTable2.Lookup(-2076907344), string.Empty), matchesTag);
            ZenbeMex.HeaderFooter hf = new ZenbeMex.HeaderFooter(parentSection.Document, type);
            writer.dzap(true);
            NodeListener.bvno().cear(writer, (ZenbeMex.CompositeNode)hf);
            // An empty header/footer is marked linked only when the section already holds one of
            // the same type, and this is read before the final dzap call.
            bool isLinked = !hf.HasChildNodes && parentSection.HeadersFooters[type] != null;
            hf.IsLinkedToPrevious = isLinked;
            writer.dzap(false);
            writer.dzap(parentSection, hf);
        }
    }
}
