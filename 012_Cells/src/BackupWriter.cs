/*
 * Reads a package description from a TokenReader into a Document2. ReadDocument walks the child
 * elements and hands each recognised path to a matching reader, while ReadSection and ReadProperty
 * turn PropertyList elements into name/value entries in document.alxu. ReadDocument and
 * ReadSection both store the reader in a field first, because ReadProperty takes no argument and
 * reads from that field.
 */
using System;

internal sealed class BackupWriter
{
    private Document2 document;
    private TokenReader reader;

    internal BackupWriter(Document2 package)
    {
        this.document = package;
    }

    internal void ReadDocument(TokenReader a)
    {
        this.reader = a;
        if (a.ajig())
        {
            a.ajhx();
            return;
        }

        a.ajhq();
        // When no element follows, nothing is dispatched and the method returns without the second
        // ajhq call.
        if (!NodeLookup.ReadToElement(a))
        {
            return;
        }

        a.ajhq();
        while (NodeLookup.ReadToElement(a))
        {
            // Paths are lowered before comparison, so "/DocProps/Core.xml" takes the core.xml
            // branch; any path not listed is passed to ajhx.
            string lower = a.ajii().ToLower();
            if (lower == "/package/properties")
            {
                this.ReadSection(a);
            }
            else if (lower == "/docprops/core.xml")
            {
                new Painter(this.document, true, this.document.alxi).babq(a);
            }
            else if (lower == "/package/properties/properties")
            {
                new bvy(this.document).adku(a);
            }
            else if (lower == "/package/properties/digital-signature/signatures")
            {
                new hke(this.document).blga(a);
            }
            else
            {
                a.ajhx();
            }
        }
    }

    [ToggleAttribute(true)]
    internal void ReadSection(TokenReader a)
    {
        this.reader = a;
        if (a.ajig())
        {
            a.ajhx();
            return;
        }

        a.ajhq();
        while (NodeLookup.ReadToElement(a))
        {
            // Unlike the paths in ReadDocument, this name is compared case-sensitively.
            if (a.ajii() == "PropertyList")
            {
                this.ReadProperty();
            }
            else
            {
                a.ajhx();
            }
        }
    }

    [ToggleAttribute(true)]
    private void ReadProperty()
    {
        string name = null;
        string val = null;
        if (this.reader.ajif())
        {
            while (this.reader.ajie())
            {
                string orString2 = this.reader.ajii();

                switch (orString2)
                {
                    case "Name":
                        name = this.reader.ajiq();
                        break;

                    case "Value":
                        val = this.reader.ajiq();
                        break;

                    default:
                        continue;
                }
            }
        }

        if (name != null)
        {
            // Matching outer quotes are stripped once: 'abc' becomes abc, "x" becomes x and ''
            // becomes an empty string, while 'x" or a lone quote character stays as it is.
            if ((val != null) && (val.Length >= 2))
            {
                if ((val[0] == '\'') && (val[val.Length - 1] == '\''))
                {
                    val = val.Substring(1, val.Length - 2);
                }
                else
                {
                    if ((val[0] == '"') && (val[val.Length - 1] == '"'))
                    {
                        val = val.Substring(1, val.Length - 2);
                    }
                }
            }

            // A name is added only when the lookup in alxu returns null for it.
            if (this.document.alxu[name] == null)
            {
                this.document.alxu.Add(name, val);
            }
        }

        // Called whether or not a Name attribute was found.
        this.reader.ajhx();
    }
}
