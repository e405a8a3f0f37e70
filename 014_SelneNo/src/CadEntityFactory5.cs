/// <summary>
/// Turns a CAD document's name into a string-table result, creates one of three entity classes for
/// an entity type name, and replaces a dimension entity with the entity its provider builds. The
/// lookup narrows by name length and then by one character, but only a full string comparison
/// decides a match; when nothing matches, the lookup returns an empty string and CreateEntity
/// returns null.
/// </summary>
[Label]
internal static class CadEntityFactory5
{
    public static string CadEntityTypeLookup(CadDocumentBase document)
    {
        // The name comes from the document's bcgb member; a null name skips the switch and yields
        // the empty string.
        string name = document.bcgb.diqf();
        // Length and one character only narrow the candidates; each branch still compares the
        // whole string, so a name that shares both with an entry but differs elsewhere falls
        // through to the empty result.
        if (name != null) switch (name.Length)
        {
            case 4:
                switch (name[0])
                {
                    case 'L':
                        if (name == StringTable.GetString(1522685809))
                            return StringTable.GetString(1522674121);
                        break;
                    case 'T':
                        if (name == StringTable.GetString(1522685818))
                            return StringTable.GetString(1522676161);
                        break;
                }
                break;
            case 5:
                switch (name[0])
                {
                    case 'P':
                        if (name == StringTable.GetString(1522685807))
                            return StringTable.GetString(1522673816);
                        break;
                    case 'B':
                        if (name == StringTable.GetString(1522677368))
                            return StringTable.GetString(1522685434);
                        break;
                }
                break;
            case 6:
                // For six-character names the fourth character, not the first, chooses among five
                // candidates; index 3 is always in range here because the length is 6.
                switch (name[3])
                {
                    case 'C':
                        if (name == StringTable.GetString(1522685779))
                            return StringTable.GetString(1522676359);
                        break;
                    case 'T':
                        if (name == StringTable.GetString(1522685766))
                            return StringTable.GetString(1522677150);
                        break;
                    case 'E':
                        if (name == StringTable.GetString(1522685749))
                            return StringTable.GetString(1522676206);
                        break;
                    case 'D':
                        if (name == StringTable.GetString(1522685752))
                            return StringTable.GetString(1522676130);
                        break;
                    case 'R':
                        // This entry returns the same table string as the four-character 'T'
                        // entry, and the length-3 entry returns the same one as the 'C' entry, so
                        // distinct names can share a result.
                        if (name == StringTable.GetString(1522685743))
                            return StringTable.GetString(1522676161);
                        break;
                }
                break;
            case 8:
                switch (name[0])
                {
                    case 'P':
                        if (name == StringTable.GetString(1522685700))
                            return StringTable.GetString(1522676749);
                        break;
                    case 'V':
                        if (name == StringTable.GetString(1522989980))
                            return StringTable.GetString(1522672912);
                        break;
                }
                break;
            case 3:
                if (name == StringTable.GetString(1522685714))
                    return StringTable.GetString(1522676359);
                break;
            case 10:
                if (name == StringTable.GetString(1522674748))
                    return StringTable.GetString(1522675467);
                break;
            case 9:
                if (name == StringTable.GetString(1522990224))
                    return StringTable.GetString(1522675410);
                break;
        }
        return string.Empty;
    }
    public static CadEntity5 CreateEntity(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName typeName)
    {
        switch (typeName)
        {
            case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.DIMENSION:
                return new CadEntityProvider();
            case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.VERTEX:
                return new CadLorriVanntity();
            case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.POLYLINE:
                return new CadPolylineEntity();
            default:
                // Every other type name yields null, so callers must check the result.
                return null;
        }
    }
    public static CadEntity5 UnwrapDimension(CadEntity5 entity)
    {
        // A dimension entity is cast to CadEntityProvider and replaced by what its CreateEntity
        // returns; an entity reporting DIMENSION that is not that class makes the cast throw
        // InvalidCastException, and any other entity comes back unchanged.
        if (entity.GetEntityType() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.DIMENSION)
            return ((CadEntityProvider)(object)entity).CreateEntity();
        return entity;
    }
}
