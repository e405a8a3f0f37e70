/// <summary>
/// Reads one table row from a token stream. ReadRow works on the format object it gets from zw.d,
/// scans leading tokens for row settings, and then calls ReadRowContent. ReadRowContent and
/// ReadRowToken call each other: one loops over the tokens of a group, and the other sends each
/// token to its handler, or descends into a nested group when the token is null or unknown. The
/// reader holds the shared state: the row is passed to Y3 and then M3 around the content, and I3
/// with NodeType.Row is called after it.
/// </summary>
internal static class RtfTableRowReader
{
    internal static void ReadRow(CUC reader, WCx rowFormat)
    {
        // Every later write goes to format, not to the rowFormat argument.
        WCx format = zw.d<WCx>(rowFormat);
        ZenbeMex.Tables.Row row = new ZenbeMex.Tables.Row(reader.hUCiFd(), format);
        reader.Y3(row);
        
        // The leading scan runs only when reader.XK().L() is false, and the same check guards
        // DCW.t at the end.
        if (!reader.XK().L())
        {
            KUb tokens = reader.hUCiFv();
            while (((TUb)tokens).I())
            {
                string token = tokens.s();
                if (token == YFP.O(-746396722))
                {
                    int value = IUb.g(((TUb)tokens).r());
                    // When IUb.g returns int.MinValue, the value is skipped, so key 4400 keeps
                    // whatever value it already had.
                    if (value == int.MinValue)
                    {
                        continue;
                    }
                    format.m(4400, (object)value);
                }
                else if (token == YFP.O(-746380527))
                {
                    row.i(IUb.g(((TUb)tokens).r()));
                }
                else if (token == YFP.O(-746398374))
                {
                    row.f(IUb.g(((TUb)tokens).r()));
                }
            }
        }
        RtfTableRowReader.ReadRowContent(reader, format);
        reader.M3(row);
        // Only a positive EgiFI count on reader.u causes format to be passed to reader.u.j, and
        // EgiFb is then called.
        if (reader.u.EgiFI() > 0)
        {
            reader.u.j(format);
            reader.u.EgiFb();
        }
        reader.I3(ZenbeMex.NodeType.Row);
        if (!reader.XK().L())
        {
            DCW.t(row, reader.n);
        }
    }

    internal static void ReadRowContent(CUC reader, WCx rowFormat)
    {
        KUb tokens = reader.hUCiFv();
        tokens.K();
        string groupToken = tokens.s();
        // Each pass sends one token to ReadRowToken. The loop ends once t returns false for the
        // token read at the start.
        while (tokens.t(groupToken))
        {
            ReadRowToken(reader, rowFormat);
        }
    }

    internal static void ReadRowToken(CUC reader, WCx rowFormat)
    {
        string token = reader.hUCiFv().s();
        // A null token recurses into ReadRowContent, just as an unrecognised token does in the
        // final else branch, so the nesting depth follows the input.
        if (token == null)
        {
            RtfTableRowReader.ReadRowContent(reader, rowFormat);
            return;
        }

        if (token == YFP.O(-746380380))
        {
            lUO.t(reader, rowFormat);
        }
        else if (token == YFP.O(-746380374))
        {
            jUO.d(reader, rowFormat);
        }
        else if (token == YFP.O(-746396749))
        {
            FUO.H().t(reader);
            // After FUO.H().t, if the current node from Z3 is a Row, that row's LastCell is passed
            // to M3.
            if (reader.Z3() != null && reader.Z3().NodeType == ZenbeMex.NodeType.Row)
            {
                reader.M3(((ZenbeMex.Tables.Row)reader.Z3()).LastCell);
            }
        }
        else if (token == YFP.O(-746022588))
        {
            AUC.d(reader);
        }
        else if (token == YFP.O(-746022608))
        {
            AUC.v(reader);
        }
        else if (token == YFP.O(-746399478))
        {
            wUC.v(reader);
        }
        else if (token == YFP.O(-746397982))
        {
            wUC.c(reader);
        }
        else if (token == YFP.O(-746397992))
        {
            bCk.d(reader);
        }
        else if (token == YFP.O(-746398008))
        {
            bCk.v(reader);
        }
        else if (token == YFP.O(-746398087))
        {
            pUC.j(reader, true);
        }
        else if (token == YFP.O(-746398126))
        {
            pUC.p(reader, true);
        }
        else if (token == YFP.O(-746398135))
        {
            pUC.j(reader, false);
        }
        else if (token == YFP.O(-746398176))
        {
            pUC.p(reader, false);
        }
        else if (token == YFP.O(-746380387) || token == YFP.O(-746398179))
        {
            pUC.s(reader);
        }
        else if (token == YFP.O(-746380430) || token == YFP.O(-746397710))
        {
            pUC.A(reader);
        }
        else if (token == YFP.O(-746397816) || token == YFP.O(-746397742)
            || token == YFP.O(-746397774) || token == YFP.O(-746397803))
        {
            pUC.r(reader);
        }
        else if (token == YFP.O(-746398089))
        {
            // The row's own format object is passed to FUO.V here and to FUO.j below, unlike the
            // branches above, which take only the reader.
            FUO.V(rowFormat).t(reader);
        }
        else if (token == YFP.O(-746379690))
        {
            FUO.j(rowFormat).t(reader);
        }
        else if (token == YFP.O(-745837290))
        {
            InsertEmptyCell(reader);
        }
        else
        {
            RtfTableRowReader.ReadRowContent(reader, rowFormat);
        }
    }

    /// <summary>
    /// Builds a cell and runs it through Y3, the FUO.i handler and I3, as for a normal cell. It
    /// then passes the cell's first paragraph to y3 and removes the cell, so the cell is not left
    /// in place.
    /// </summary>
    private static void InsertEmptyCell(CUC reader)
    {
        ZenbeMex.Tables.Cell cell = new ZenbeMex.Tables.Cell(reader.hUCiFd());
        reader.Y3(cell);
        FUO.i().HUOiFc(reader);
        reader.I3(ZenbeMex.NodeType.Cell);
        reader.y3(cell.FirstParagraph);
        cell.Remove();
    }
}
