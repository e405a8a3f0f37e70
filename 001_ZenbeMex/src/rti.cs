/*
 * Reads the children of a WordML row-properties element into a WCx row-properties object, storing
 * each recognised value under a numeric property id. Read walks the children in order and matches
 * each name against YFP.O strings. It hands the row-height element to ReadRowHeight, which reads
 * that element's attributes and fills in a default height rule. A small exception type is also
 * declared.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Tables;

internal static class WordMlRowPropertiesReader
{
    internal static void Read(WCx rowProperties, CUC context)
    {
        string elementName;
        KUb reader = context.hUCiFv();
        // When this context check is true, the whole element goes to reader.g() and no property is
        // set.
        if (context.XK().L())
        {
            reader.g();
            return;
        }
        PreferredWidth widthBefore, widthAfter, cellSpacing;
        string parentName = reader.s();
        while (reader.t(parentName))
        {
            elementName = reader.s();
            if (elementName == null)
            {
                reader.TUbiFb();
            }
            else if (elementName == YFP.O(-746397043))
            {
                reader.g();
            }
            else if (elementName == YFP.O(-746397060))
            {
                WordMlRowPropertiesReader.ReadRowHeight(rowProperties, reader);
            }
            else if (elementName == YFP.O(-746531086))
            {
                iCo.u(context, rowProperties);
            }
            else if (elementName == YFP.O(-746397110))
            {
                rowProperties.m(5104, reader.X());
            }
            else if (elementName == YFP.O(-746397180))
            {
                // Property 4360 stores the negation of what reader.I() returns.
                rowProperties.m(4360, !reader.I());
            }
            else if (elementName == YFP.O(-746397164))
            {
                reader.TUbiFb();
            }
            else if (elementName == YFP.O(-746396684))
            {
                rowProperties.m(4040, reader.I());
            }
            else if (elementName == YFP.O(-746397085))
            {
                rowProperties.m(5015, reader.X());
            }
            else if (elementName == YFP.O(-746397097))
            {
                // Each width is written under two ids, 4250 and 4251 here and 4260 and 4261 in the
                // next branch, so both ids always hold the same value.
                widthBefore = reader.x(null);
                rowProperties.m(4250, widthBefore);
                rowProperties.m(4251, widthBefore);
            }
            else if (elementName == YFP.O(-746397115))
            {
                widthAfter = reader.x(null);
                rowProperties.m(4260, widthAfter);
                rowProperties.m(4261, widthAfter);
            }
            else if (elementName == YFP.O(-746396700))
            {
                cellSpacing = reader.k(null);
                // A null spacing jumps to the next element, so property 4290 is left unset rather
                // than set to null.
                if (cellSpacing == null) continue;
                rowProperties.m(4290, cellSpacing);
            }
            else if (elementName == YFP.O(-746396719))
            {
                rowProperties.A3(qCW.d(reader.U(), null));
            }
            else
            {
                // Unknown names, like null names, go to TUbiFb, so the loop carries on past
                // content it does not match.
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Loops while reader.I() returns true. The rule attribute sets the height rule through qCW.c
    /// and the height attribute sets the height. Any other name raises an UnexpectedContent warning
    /// and the loop goes on.
    /// </summary>
    private static void ReadRowHeight(WCx rowProperties, KUb reader)
    {
        bool hasRule = false, hasHeight = false;
        while (((TUb)reader).I())
        {
            string attributeName = reader.s();
            if (attributeName == YFP.O(-746529236))
            {
                rowProperties.L3(qCW.c(((TUb)reader).r()));
                hasRule = true;
                continue;
            }
            if (attributeName == YFP.O(-746004502))
            {
                rowProperties.H(reader.a());
                hasHeight = true;
                continue;
            }
            reader.M(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.WordML, string.Format(YFP.O(-746060129), reader.s()));
        }
        // Height without a rule gets AtLeast. With both, the parsed rule stays, and with neither,
        // nothing is set.
        if (hasHeight && !hasRule)
        {
            rowProperties.L3(ZenbeMex.HeightRule.AtLeast);
        }
    }
}

/// <summary>
/// The parameterless constructor leaves the message to the base class default.
/// </summary>
internal sealed class WordMlReaderException : System.Exception
{
    internal WordMlReaderException(string message) : base(message)
    {
    }
    internal WordMlReaderException()
    {
    }
}
