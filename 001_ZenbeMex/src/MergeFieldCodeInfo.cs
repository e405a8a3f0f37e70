/*
 * Chooses the keyword this merge-field code reports. The default is MERGEFIELD. It becomes
 * MERGEBARCODE once bVa1RIn sees a barcode kind. While b is set, the set and clear barcode names
 * are used instead.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.MailMerging;
using ZenbeMex.Markup;
using ZenbeMex.Properties;
using ZenbeMex.Tables;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class MergeFieldCodeInfo : bVa
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string fieldName = "MERGEFIELD";

    internal MergeFieldCodeInfo(E7a context, hP attributes)
        : base(context)
    {
        // Null attributes leave c false. Otherwise c takes the same attribute test on 60 that
        // bVa1RIu applies.
        c = attributes != null && Cka.A(attributes, 60);
    }

    internal override bool bVa1RIn()
    {
        if (y() != aUa.Barcode || b)
        {
            return false;
        }
        // This comparison makes the rename and the t call happen only once. Later calls still
        // return true without calling t again.
        if (fieldName != "MERGEBARCODE")
        {
            fieldName = "MERGEBARCODE";
            t(fieldName);
        }
        return true;
    }

    protected override bool bVa1RIu(hP attributes)
    {
        return attributes != null && Cka.A(attributes, 60);
    }

    [SpecialName]
    protected override string bVa1RIr()
    {
        if (!b)
        {
            return fieldName;
        }
        return "MERGESETBARCODE";
    }

    [SpecialName]
    protected override string bVa1RIs()
    {
        if (!b)
        {
            return fieldName;
        }
        return "MERGECLEARBARCODE";
    }
}
