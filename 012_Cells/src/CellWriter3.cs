/*
 * Reads a text and a Header2 from a session reader, then writes them onto a shape of the
 * renderer's sheet. LoadFrom must run before SetCell, since SetCell reads header.Id and header is
 * only assigned while fields are read.
 */
using System;
internal sealed class CellWriter3
{
    private Session session;
    private ItemRenderer renderer;
    private string text;
    private DateTime timestamp;
    private Header2 header;
    internal CellWriter3(Session a, ItemRenderer b)
    {
        session = a;
        renderer = b;
    }

    internal void SetCell(int a, int b)
    {
        Worksheet3 sheet = renderer.Sheet;
        int index = sheet.rows.IndexOf(a, b);
        DiagramShape shape = sheet.rows[index];
        shape.Description(text);
        string label = session.ResolveText(header.Id);
        shape.Label = label;
    }

    internal void LoadFrom(CellRef2 a, int b)
    {
        ByteReader2 reader = session.OpenReader(b, BorderFlags2.CellData, a, true);
        if (reader == null)
        {
            return;
        }
        // Passing 1 makes ReadFields skip the length prefix.
        ReadFields(reader, 1);
    }

    private void ReadFields(ByteReader2 a, int b)
    {
        if (b < 1)
        {
            a.ReadLengthPrefix();
        }
        // Reads tagged fields until field number 0: field 1 sets text, field 3 sets header, and
        // any other field is skipped by its wire type.
        while (true)
        {
            ReadToken token = a.ReadTagWire();
            switch (token.Field)
            {
                case 0:
                    return;
                case 1:
                    text = a.ReadString();
                    continue;
                case 3:
                    header = Header2.Read(a);
                    continue;
                default:
                    break;
            }
            a.SkipField(token.WireType);
        }
    }
}
