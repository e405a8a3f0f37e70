/*
 * Reads the entries of a table row's property block into a WCx, storing each value under a numeric
 * key. If rowContext.XK().L() is true, reader.g() is called and nothing is read. Otherwise the
 * loop runs while reader.t(...) reports another entry, and dispatches on its name from reader.s().
 * Unknown names are passed to reader.TUbiFb. Row height is handled separately by ReadRowHeight,
 * which loops over its own values and always stores a result.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal static class TableRowPropertiesReader
{
    internal static void Read(CUC rowContext, WCx properties)
    {
        KUb reader = rowContext.hUCiFv();
        rUb context = rowContext.FK();
        if (rowContext.XK().L())
        {
            reader.g();
            return;
        }
        while (reader.t(YFP.O(-746380374)))
        {
            string name = reader.s();
            if (name == YFP.O(-746397043))
            {
                reader.g();
            }
            else if (name == YFP.O(-746397085))
            {
                properties.m(5015, reader.X());
            }
            else if (name == YFP.O(-746397097))
            {
                // One PreferredWidth value is stored under both 4250 and 4251, and the after-width
                // below does the same for 4260 and 4261. Changing one key without the other would
                // split the pair.
                PreferredWidth widthBefore = reader.x(context);
                properties.m(4250, widthBefore);
                properties.m(4251, widthBefore);
            }
            else if (name == YFP.O(-746397115))
            {
                PreferredWidth widthAfter = reader.x(context);
                properties.m(4260, widthAfter);
                properties.m(4261, widthAfter);
            }
            else if (name == YFP.O(-746397110))
            {
                properties.m(5104, reader.X());
            }
            else if (name == YFP.O(-746397164))
            {
                properties.m(5105, reader.X());
            }
            else if (name == YFP.O(-746397180))
            {
                // The value read is stored negated, so true from reader.I() becomes false under
                // key 4360.
                properties.m(4360, !reader.I());
            }
            else if (name == YFP.O(-746397060))
            {
                ReadRowHeight(properties, reader, context);
            }
            else if (name == YFP.O(-746396684))
            {
                properties.m(4040, reader.I());
            }
            else if (name == YFP.O(-746396700))
            {
                PreferredWidth cellSpacing = reader.k(context);
                // reader.k can return null, and a null value leaves any earlier 4290 entry in
                // place.
                if (cellSpacing != null)
                {
                    properties.m(4290, cellSpacing);
                }
            }
            else if (name == YFP.O(-746396719))
            {
                properties.A3(qCW.d(reader.U(), context));
            }
            else if (name == YFP.O(-746397125))
            {
                // These three names are handled by pUC, with the same pUC.U call taking ACF.Left
                // or ACF.Right depending on the name.
                pUC.I(rowContext, properties);
            }
            else if (name == YFP.O(-746380294))
            {
                pUC.U(rowContext, properties, ACF.Left);
            }
            else if (name == YFP.O(-746380304))
            {
                pUC.U(rowContext, properties, ACF.Right);
            }
            else if (name == YFP.O(-745916085))
            {
                properties.m(4520, reader.I());
            }
            else
            {
                reader.TUbiFb();
            }
        }
    }

    private static void ReadRowHeight(WCx properties, KUb reader, rUb context)
    {
        // If no values are present, the defaults AtLeast and 0 are stored.
        HeightRule heightRule = HeightRule.AtLeast;
        int height = 0;
        while (((TUb)reader).I())
        {
            string name = reader.s();
            if (name == YFP.O(-746396710))
            {
                heightRule = qCW.c(((TUb)reader).r());
            }
            else if (name == YFP.O(-746004502))
            {
                // A value starting with the given prefix is ignored by ordinal comparison, so
                // height stays at 0 or at any earlier value.
                if (!((TUb)reader).r().StartsWith(YFP.O(-745843992), StringComparison.Ordinal))
                {
                    height = reader.w(context);
                }
            }
            else
            {
                // Unexpected names raise an UnexpectedContent warning from the Docx source instead
                // of throwing, and the loop goes on with the next value.
                string message = string.Format(YFP.O(-745723661), reader.s());
                reader.M(WarningType.UnexpectedContent, WarningSource.Docx, message);
            }
        }
        // A GU7 is stored even when nothing was read, which gives AtLeast with height 0.
        properties.m(4120, new GU7(heightRule, height));
    }
}
