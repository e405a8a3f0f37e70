/*
 * Stores the enum name of each entity type so ToString runs once per distinct value. The
 * dictionary gains one entry per new type.
 */
using ZenviNor.FileFormats.Cad.CadConsts;

using System.Collections.Generic;

internal sealed class EntityTypeNameCache
{
    private Dictionary<CadEntityTypeName, string> names = new Dictionary<CadEntityTypeName, string>();

    public string GetTypeName(CadEntityTypeName type)
    {
        if (!names.ContainsKey(type))
        {
            names[type] = type.ToString();
        }
        return names[type];
    }
}
