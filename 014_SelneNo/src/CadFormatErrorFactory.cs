/*
 * Builds DxfImageException messages for unsupported formats. Both methods describe the flags set
 * in a format value as "Name(list), " entries, taking the name list for Dwg, Dxf, Dgn and Ifc each
 * from its own table. Only CreateUnsupportedFormatError also puts the rejected value itself into
 * the message.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadInterfaces;
using System;
using System.Text;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadContainers;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.Dxf.Tables;

[LabelAttribute]
internal sealed class CadFormatErrorFactory : Object
{
    public CadFormatErrorFactory()
        : base()
    {
    }

    public DxfImageException CreateUnsupportedFormatError(EldeTixFormat value)
    {
        string types = GetSupportedTypes(value);
        return new DxfImageException(String.Format("Unsupported format {0}. Supported types: {1}", value, types));
    }

    public DxfImageException CreateUnsupportedFormatsError(EldeTixFormat value)
    {
        string types = GetSupportedTypes(value);
        return new DxfImageException(String.Format("Unsupported format. Supported types: {0}", types));
    }

    private static string GetSupportedTypes(EldeTixFormat value)
    {
        string format;
        StringBuilder types = new StringBuilder();
        // Every enum member is tested against value, so a combined flag value lists each of the
        // four known formats it contains.
        foreach (EldeTixFormat tempEnum in Enum.GetValues(typeof(EldeTixFormat)))
        {
            // A member whose bits don't overlap value is skipped, and so is any member equal to
            // zero, since its AND is never above zero.
            if ((tempEnum & value) > 0)
            {
                switch (tempEnum)
                {
                    case EldeTixFormat.Dwg:
                        format = CodeNameTable.BuildMappedValueList();
                        break;
                    case EldeTixFormat.Dxf:
                        format = KnownNameTable.JoinValues();
                        break;
                    case EldeTixFormat.Dgn:
                        format = "DGN";
                        break;
                    case EldeTixFormat.Ifc:
                        format = ReservedNames.JoinReservedNames();
                        break;
                    default:
                        // Flags other than these four add no entry and no separator.
                        continue;
                }
                // The {0:g} format prints the member's name, so a Dgn match appends "Dgn(DGN), ".
                types.AppendFormat("{0:g}({1}), ", tempEnum, format);
            }
        }
        // Removes the final ", " separator (two characters). If no known
        // flag matched, the builder is empty and is left as it is.
        if (types.Length >= 2)
        {
            types.Length -= 2;
        }
        return types.ToString();
    }
}
