/// <summary>
/// Sets three class attributes for a list level: a fixed first one, a second whose ColorKind2
/// depends on nesting depth, and a third from a 40-pixel CellWidth. Depth counts ancestors, walked
/// through agtp, whose agtx matches any of four strings. The count is capped at 2, so 0, 1 and
/// 2-or-more give ezoz, ezpa and ezpb.
/// </summary>
internal sealed  class  ListLevelAttributeWriter : AttributeWriter
{
    // Methods.
    public ListLevelAttributeWriter()
    {
    }

    protected override void WriteStyleAttributes(DocumentContext5 context, FieldCollection fields)
    {
        fields.Set(new ClassAttribute(StringTable.cgza(1247615198), ColorKind2.eznz));
        int depth = 0;
        AttributeSource node;
        for (node = ((AttributeSource) context).agtp(); node != null && depth < 2; node = node.agtp())
        {
            if (node.agtx() == StringTable.cgza(1247618092) || node.agtx() == StringTable.cgza(1247618101) || node.agtx() == StringTable.cgza(1247079222) || node.agtx() == StringTable.cgza(1247615343))
            {
                depth++;
            }
        }

        ColorKind2 kind;
        switch (depth)
        {
            case 0:
                kind = ColorKind2.ezoz;
                break;
            case 1:
                kind = ColorKind2.ezpa;
                break;
            default:
                kind = ColorKind2.ezpb;
                break;
        }

        fields.Set(new ClassAttribute(StringTable.cgza(1247614355), kind));
        fields.Set(new ClassAttribute(StringTable.cgza(1247614560), (ColorKind2) new CellWidth(40.0, UnitKind.Pixel)));
    }
}
