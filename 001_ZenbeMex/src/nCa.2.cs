/*
 * Reads a table row by row from the CUC reader, opening a Table node first and closing it last.
 * One WCx instance is created per table and passed to every row element, so the formatting read by
 * tCa is shared across rows. A nested element with the table's own name, or one other element,
 * splits the current table: the table is closed, the inner content is read, and a new Table is
 * opened for the rows that follow.
 */
using ZenbeMex;
using ZenbeMex.Tables;
using ZenbeMex.XAttr;

internal static class nCa
{
    internal static void d(CUC reader)
    {
        StartTable(reader);
        ReadRows(reader, new WCx());
        EndTable(reader);
    }

    private static void StartTable(CUC reader)
    {
        ZenbeMex.Tables.Table table = new ZenbeMex.Tables.Table(reader.hUCiFd());
        table = bCM.v<ZenbeMex.Tables.Table, ZenbeMex.DocumentBase>(table, reader.hUCiFd());
        reader.Y3(table);
    }

    private static void ReadRows(CUC reader, WCx rowFormat)
    {
        while (reader.hUCiFv().t(YFP.O(-746389904)))
        {
            ReadRowElement(reader, rowFormat);
        }
    }

    /// <summary>
    /// Calls xml.K() first. When reader.CUCiFE3() is true, a DataLoss warning is raised. Then, if
    /// xml.t returns false for the current name, the table is ended, a new Paragraph is passed to
    /// reader.Z3().X, and a fresh table is started; otherwise the element is read again
    /// recursively.
    /// </summary>
    private static void ReadRowElement(CUC reader, WCx rowFormat)
    {
        KUb xml = reader.hUCiFv();
        xml.K();

        if (reader.CUCiFE3())
        {
            reader.bK(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.WordML, YFP.O(-746386893));
            if (!xml.t(xml.s()))
            {
                EndTable(reader);
                reader.Z3().X(new ZenbeMex.Paragraph(reader.hUCiFd()));
                StartTable(reader);
            }
            else
            {
                ReadRowElement(reader, rowFormat);
            }

            return;
        }

        string name = xml.s();
        if (name == YFP.O(-746380368))
        {
            tCa.d(rowFormat, reader);
        }
        else if (name == YFP.O(-746454302))
        {
            if (!reader.XK().L())
            {
                DCW.v(xml, ((ZenbeMex.Tables.Table)reader.Z3()).R(), null);
            }
            else
            {
                xml.g();
            }
        }
        else if (name == YFP.O(-745852695))
        {
            JCo.d(reader, rowFormat);
        }
        else if (name == YFP.O(-746531086))
        {
            iCo.c(reader);
        }
        else if (name == YFP.O(-746397992))
        {
            bCk.d(reader);
        }
        else if (name == YFP.O(-746398008))
        {
            bCk.v(reader);
        }
        else
        {
            ReadOtherElement(reader, rowFormat);
        }
    }

    private static void EndTable(CUC reader)
    {
        // The table is taken from reader.Z3() before I3 is called. A table without rows is
        // removed; any other table goes to reader.YK unless XK().L() is true.
        ZenbeMex.Tables.Table table = (ZenbeMex.Tables.Table)reader.Z3();
        reader.I3(ZenbeMex.NodeType.Table);
        if (table.FirstRow == null)
        {
            table.Remove();
            return;
        }

        if (!reader.XK().L())
        {
            reader.YK(table);
        }
    }

    private static void ReadOtherElement(CUC reader, WCx rowFormat)
    {
        KUb xml = reader.hUCiFv();
        string name = xml.s();
        if (name == YFP.O(-746389904))
        {
            EndTable(reader);
            nCa.d(reader);
            reader.Y3(new Table(reader.hUCiFd()));
        }
        else if (name == YFP.O(-745837290))
        {
            EndTable(reader);
            WCo.F().HUOiFc(reader);
            reader.Y3(new Table(reader.hUCiFd()));
        }
        else if (name == YFP.O(-746380784))
        {
            xml.g();
        }
        else if (name == YFP.O(-746390220))
        {
            tCa.O(rowFormat, xml);
        }
        else
        {
            // An unknown element raises a warning built from xml.y() and xml.s(). Its children are
            // then read as row elements, so rows wrapped inside it are kept.
            reader.bK(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.WordML, string.Format(YFP.O(-746192247), xml.y(), xml.s()));
            string elementName = xml.s();
            while (xml.t(elementName))
            {
                ReadRowElement(reader, rowFormat);
            }
        }
    }
}
