/*
 * Builds one ElementProperties from an XML element by looping over its child elements, choosing a
 * branch by each child's local name and passing the filled object to reader.Complete at the end.
 * Three nested children are handed to helper methods that repeat the same name-dispatch loop over
 * their own children and write into the same ElementProperties instance. Children with
 * unrecognised names are skipped at every level. Only the content helper uses the ReaderContext,
 * which it passes on to ReadReference.
 */
namespace ZenbeMex;

/// <summary>
/// Reads a properties element and its nested groups from XML.
/// </summary>
internal static class PropertiesElementReader
{
    internal static void Read(XmlElementReader reader, ReaderContext context)
    {
        ElementProperties properties = new ElementProperties();
        // The loop runs while MoveToNextChild finds another child under the element named by this
        // table entry; every branch below reads, walks or skips that child.
        while (reader.MoveToNextChild(StringTable.Get(-746398797)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(-745893540))
            {
                properties.SetText(reader.ReadString());
            }
            else if (name == StringTable.Get(-746399153))
            {
                properties.SetFlag(reader.ReadBool());
            }
            else if (name == StringTable.Get(-746399171))
            {
                properties.SetSecondaryFlag(reader.ReadBool());
            }
            else if (name == StringTable.Get(-746399186))
            {
                properties.SetSecondaryText(reader.ReadString());
            }
            else if (name == StringTable.Get(-746399224))
            {
                properties.SetTertiaryText(reader.ReadString());
            }
            else if (name == StringTable.Get(-746398744))
            {
                // The switch is turned on just because the element is present, so an element with
                // no attributes leaves it on; the attribute loop can then turn it off.
                properties.SetFirstSwitchOn(true);
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.GetLocalName();
                    if (attributeName == StringTable.Get(-745881819))
                    {
                        // This is an exact string comparison, so any other value, including one
                        // that differs only in case, sets the switch off.
                        properties.SetFirstSwitchOn(reader.GetAttributeValue() == StringTable.Get(-745953499));
                    }
                    else if (attributeName == StringTable.Get(-746004502))
                    {
                        properties.SetFirstSwitchValue(reader.GetAttributeValue());
                    }
                }
            }
            else if (name == StringTable.Get(-746399201))
            {
                // Same presence-then-attributes pattern as the first switch, with the same
                // attribute names, but it writes to the second switch's setters.
                properties.SetSecondSwitchOn(true);
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.GetLocalName();
                    if (attributeName == StringTable.Get(-745881819))
                    {
                        properties.SetSecondSwitchOn(reader.GetAttributeValue() == StringTable.Get(-745953499));
                    }
                    else if (attributeName == StringTable.Get(-746004502))
                    {
                        properties.SetSecondSwitchValue(reader.GetAttributeValue());
                    }
                }
            }
            else if (name == StringTable.Get(-746398728))
            {
                ReadGroup(reader, properties);
            }
            else if (name == StringTable.Get(-746398753))
            {
                ReadContent(reader, properties, context);
            }
            else if (name == StringTable.Get(-746398770))
            {
                ReadList(reader, properties);
            }
            else
            {
                // Skipping unknown children lets extra or unexpected elements pass without failing
                // the read.
                reader.Skip();
            }
        }

        // Complete receives the object only after every child has been handled.
        reader.Complete(properties);
    }

    private static void ReadGroup(XmlElementReader reader, ElementProperties properties)
    {
        while (reader.MoveToNextChild(StringTable.Get(-746398728)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(-746398816))
            {
                properties.SetGroupNumber(reader.ReadNumber());
            }
            else if (name == StringTable.Get(-745881819))
            {
                // The raw string is converted by ValueParser.ParseKind before it is stored, so the
                // group kind is kept as a parsed value rather than text.
                properties.SetGroupKind(ValueParser.ParseKind(reader.ReadString()));
            }
            else if (name == StringTable.Get(-745677046))
            {
                properties.SetGroupName(reader.ReadString());
            }
            else if (name == StringTable.Get(-746398832))
            {
                properties.SetGroupText(reader.ReadString());
            }
            else
            {
                reader.Skip();
            }
        }
    }

    private static void ReadContent(XmlElementReader reader, ElementProperties properties, ReaderContext context)
    {
        while (reader.MoveToNextChild(StringTable.Get(-746398753)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(-745995442))
            {
                // A reference clears the content flag, and a later flag child can set it again, so
                // child order decides the final value: reference then flag true gives true, while
                // flag true then reference gives false.
                properties.SetContentFlag(false);
                properties.SetContent(reader.ReadReference(context));
            }
            else if (name == StringTable.Get(-746398843))
            {
                properties.SetContentFlag(reader.ReadBool());
            }
            else if (name == StringTable.Get(-745677046))
            {
                properties.SetContentOption(reader.ReadBool());
            }
            else if (name == StringTable.Get(-745915198))
            {
                properties.SetContentExtra(reader.ReadBool());
            }
            else
            {
                reader.Skip();
            }
        }
    }

    private static void ReadList(XmlElementReader reader, ElementProperties properties)
    {
        while (reader.MoveToNextChild(StringTable.Get(-746398770)))
        {
            string name = reader.GetLocalName();
            // The same table entry is read as the group name and as the content option in the
            // other helpers; its meaning depends on which parent element is being walked.
            if (name == StringTable.Get(-745677046))
            {
                properties.SetListNumber(reader.ReadNumber());
            }
            else if (name == StringTable.Get(-746398860))
            {
                properties.SetListSecondNumber(reader.ReadNumber());
            }
            else if (name == StringTable.Get(-746398855))
            {
                // Entries are added to the collection returned by GetListEntries, so repeated
                // entry children build up in document order instead of replacing one another.
                properties.GetListEntries().Add(reader.ReadString());
            }
            else
            {
                reader.Skip();
            }
        }
    }
}
