/// <summary>
/// Maps an element name to a new container over the current cursor. Five resource-table names are
/// compared in order with case-sensitive ordinal equality, each choosing one type; unmatched names
/// return null.
/// </summary>
internal sealed class ObjectKindResolver : ElementCollection
{
    public override IDocumentContainer Lookup(string name)
    {
        if (name == (ResourceStrings2.GetString(-923304311)))
        {
            return new NamedElement2(GetCursor());
        }

        if (name == (ResourceStrings2.GetString(-923392214)))
        {
            return new PointObject(GetCursor());
        }

        if (name == (ResourceStrings2.GetString(-923392248)))
        {
            return new RotatableShape(GetCursor());
        }

        if (name == (ResourceStrings2.GetString(-923387678)))
        {
            return new RectangleElement3(GetCursor());
        }

        if (name == (ResourceStrings2.GetString(-923387650)))
        {
            return new MetadataSet(GetCursor());
        }

        return null;
    }
}
