/*
 * Reads custom document properties from a reader that the context supplies and adds each typed
 * value to the document's CustomDocumentProperties. Each property element gives its name and link
 * source through attributes. A child element then picks how the value is read and converted.
 */
using ZenbeMex.Properties;

internal static class sEa
{
    internal static void a(bFa context)
    {
        yFa reader = context.j(context.m().k());
        // With no reader, the method returns and the document's properties are left unchanged.
        if (reader == null)
        {
            return;
        }

        CustomDocumentProperties properties = context.n().CustomDocumentProperties;
        // Only one child element name is handled; Lua1RIg skips every other child.
        while (reader.d(iEb.i(-613175693)))
        {
            string elementName = reader.z();
            if (elementName == iEb.i(-613376576))
            {
                b(properties, reader);
            }
            else
            {
                reader.Lua1RIg();
            }
        }
    }

    private static void b(CustomDocumentProperties properties, yFa reader)
    {
        string name = null;
        string linkSource = null;
        // A repeated attribute overwrites the earlier value, and two attribute names are always
        // ignored.
        while (reader.r())
        {
            string attributeName = reader.z();
            if (attributeName == iEb.i(-613376719) || attributeName == iEb.i(-613376723))
            {
                continue;
            }

            if (attributeName == iEb.i(-612926691))
            {
                name = reader.B();
            }
            else if (attributeName == iEb.i(-613376729))
            {
                linkSource = reader.B();
            }
        }

        // Values are read only when VO.d accepts the name; otherwise nothing is added for this
        // element.
        if (VO.d(name))
        {
            while (reader.d(iEb.i(-613376576)))
            {
                DocumentProperty property = null;
                string elementName = reader.z();
                // Each value element name selects its own reader call or Tf conversion before b
                // adds the property.
                if (elementName == iEb.i(-613136093))
                {
                    property = properties.b(name, (object) reader.A(false));
                }
                else if (elementName == iEb.i(-613376746))
                {
                    property = properties.b(name, (object) reader.F());
                }
                else if (elementName == iEb.i(-613376767))
                {
                    property = properties.b(name, (object) Tf.fa(reader.w()));
                }
                else if (elementName == iEb.i(-613376648))
                {
                    property = properties.b(name, reader.E(true));
                }
                else if (elementName == iEb.i(-613376649))
                {
                    property = properties.b(name, (object) Tf.q(reader.w()));
                }
                else
                {
                    // An unrecognised value element is skipped, and property stays null for it.
                    reader.Lua1RIg();
                }

                // The link source is attached only when a property was added.
                if (VO.d(linkSource) && property != null)
                {
                    property.j(linkSource);
                }
            }
        }
    }
}
