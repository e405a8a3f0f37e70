/*
 * Reads DrawingML values from a reader into points, sizes, rectangles and numbered shape
 * properties. Each method loops while reader.r() yields another entry and compares the name from
 * reader.z() against fixed names. On a match it stores the converted value. An unknown name raises
 * an UnexpectedContent warning and reading carries on, so one stray attribute does not stop the
 * import. Coordinates that never appear stay 0.
 */
using System.Drawing;

namespace ZenbeMex.Importing.OpenDocument.Drawing;

internal static class DrawingAttributeReader
{
    internal static Point ReadPoint(Mua reader, Rva context)
    {
        int x = 0;
        int y = 0;
        // A repeated name overwrites the earlier value, so the last occurrence wins.
        while (reader.r())
        {
            string text = reader.z();
            if (text == iEb.i(-612978637))
            {
                x = Fs.p(reader.da(context));
            }
            else if (text == iEb.i(-612983706))
            {
                y = Fs.p(reader.da(context));
            }
            else
            {
                reader.o(WarningType.UnexpectedContent, WarningSource.DrawingML, string.Format(iEb.i(-613063769), reader.z()));
            }
        }
        return new Point(x, y);
    }

    internal static Size ReadSize(Mua reader, Rva context)
    {
        int x = 0;
        int y = 0;
        while (reader.r())
        {
            string text = reader.z();
            if (text == iEb.i(-613124309))
            {
                x = Fs.p(reader.da(context));
            }
            else if (text == iEb.i(-613124318))
            {
                y = Fs.p(reader.da(context));
            }
            else
            {
                reader.o(WarningType.UnexpectedContent, WarningSource.DrawingML, string.Format(iEb.i(-613063769), reader.z()));
            }
        }
        return new Size(x, y);
    }

    internal static Rectangle ReadRectangle(yFa reader)
    {
        int left = 0;
        int top = 0;
        int right = 0;
        int bottom = 0;
        while (reader.r())
        {
            string text = reader.z();
            if (text == iEb.i(-612983610))
            {
                // Unlike the point and size readers, this conversion goes through Mua.S with two
                // reader values rather than Fs.p with a context.
                left = Mua.S(reader.B(), reader.e());
            }
            else if (text == iEb.i(-612983802))
            {
                top = Mua.S(reader.B(), reader.e());
            }
            else if (text == iEb.i(-612983786))
            {
                right = Mua.S(reader.B(), reader.e());
            }
            else if (text == iEb.i(-612983674))
            {
                bottom = Mua.S(reader.B(), reader.e());
            }
            else
            {
                reader.o(WarningType.UnexpectedContent, WarningSource.DrawingML, string.Format(iEb.i(-613063769), reader.z()));
            }
        }
        // FromLTRB derives the size from the edges. With left 10, top 5, right 30 and bottom 25,
        // the width is 20 and the height is 20. If right never appears, it stays 0, so left 10
        // gives a width of -10.
        return Rectangle.FromLTRB(left, top, right, bottom);
    }

    internal static void ReadAdjustValues(Mua reader, rca properties)
    {
        while (reader.r())
        {
            string text = reader.z();
            // Each recognised name stores its value under a fixed numeric key in properties. Each
            // key must stay paired with its name.
            if (text == iEb.i(-613412310))
            {
                properties.h(123, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412327))
            {
                properties.h(121, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412231))
            {
                properties.h(127, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412235))
            {
                properties.h(119, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412255))
            {
                properties.h(4141, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412258))
            {
                properties.h(122, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412196))
            {
                properties.h(126, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412222))
            {
                properties.h(4140, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412115))
            {
                properties.h(120, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412144))
            {
                properties.h(4142, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412158))
            {
                properties.h(828, reader.Lua1RIu());
            }
            else if (text == iEb.i(-613412332))
            {
                properties.h(124, reader.Lua1RIu());
            }
            else if (text != iEb.i(-612983666))
            {
                reader.o(WarningType.UnexpectedContent, WarningSource.DrawingML, string.Format(iEb.i(-613063769), reader.z()));
            }
        }
        // The child loop is bounded by the name read right after reader.q(), so q() must run
        // before that name is taken.
        reader.q();
        string elementName = reader.z();
        while (reader.d(elementName))
        {
            string childName = reader.z();
            // Every child except the one with this name is passed to reader.Lua1RIg. The named
            // child gets no call, and nothing is stored from it.
            if (!(childName == iEb.i(-613412273)))
            {
                reader.Lua1RIg();
            }
        }
    }
}
