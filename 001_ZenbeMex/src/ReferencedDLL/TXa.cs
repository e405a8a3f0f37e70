using System.IO;
using ZenbeMex;
using ZenbeMex.Markup;

namespace ReferencedDLL;

/// <summary>
/// Fills customXmlPart from an XML stream. Id comes from a matching named item on the reader's
/// first element. Inside one named child element, every matching item on each matching element is
/// added to Schemas. Other elements are passed over with Lua1RIg. An empty stream is ignored, and
/// any exception is reported through zeb.c as a WarningSource.Unknown warning rather than thrown.
/// </summary>
internal static class TXa
{
    internal static void a(Stream fileStream, CustomXmlPart customXmlPart, IWarningCallback warningCallback)
    {
        if (fileStream.Length == 0L)
        {
            return;
        }

        try
        {
            Mua mua = new Mua(fileStream);
            while (((Lua)mua).r())
            {
                string text = mua.z();
                if (!(text == iEb.i(-612422808)))
                {
                    continue;
                }

                // If the name repeats, the last value wins.
                customXmlPart.Id = ((Lua)mua).B();
            }

            mua.q();
            while (mua.d(iEb.i(-612422826)))
            {
                string text2 = mua.z();
                if (text2 == iEb.i(-612422809))
                {
                    ReadSchemaReferences(mua, customXmlPart);
                }
                else
                {
                    mua.Lua1RIg();
                }
            }
        }
        catch
        {
            zeb.c(warningCallback, WarningSource.Unknown, iEb.i(-613366981));
        }
    }

    private static void ReadSchemaReferences(Mua reader, CustomXmlPart customXmlPart)
    {
        while (reader.d(iEb.i(-612422809)))
        {
            string text = reader.z();
            if (text == iEb.i(-612422982))
            {
                ReadSchemaReference(reader, customXmlPart);
            }
            else
            {
                reader.Lua1RIg();
            }
        }
    }

    private static void ReadSchemaReference(Mua reader, CustomXmlPart customXmlPart)
    {
        while (((Lua)reader).r())
        {
            string text = reader.z();
            if (!(text == iEb.i(-613172917)))
            {
                continue;
            }

            // Each match is added, so repeated values appear more than once.
            customXmlPart.Schemas.Add(((Lua)reader).B());
        }
    }
}
