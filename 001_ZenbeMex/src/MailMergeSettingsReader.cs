/*
 * Reads the child elements of the reader context's current node and copies each recognized one
 * into the document's settings state. Most are on/off toggles; the others are keyword text, a
 * line-number start and a compatibility level. Two elements are handed to other parsers instead:
 * one builds and parses a new frameset for the document, and the other runs
 * SettingsReader.ParseSettingsRoot on the same context. The settings state is fetched once before
 * the loop, and Finish runs after the last element.
 */
using ZenbeMex;

internal static class MailMergeSettingsReader
{
    internal static void ApplyMailMergeSettings(ReaderContext param)
    {
        // When no reader can be opened for the current node, the method returns without calling
        // Finish.
        ReaderBase2 reader = param.OpenReader(param.GetSource().GetCurrentNode());

        if (reader == null)
            return;

        string name;
        ZenbeMex.Framesets.Frameset frameset;
        DocumentSettingsState settings;

        ZenbeMex.DocumentBase document = param.GetDocument();
        settings = document.GetSettingsState();

        while (reader.ReadNextElement(StringTable2.Lookup(-2076401325)))
        {
            name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076398002))
            {
                // A new main-kind frameset replaces the document's frameset before the parser
                // fills it. The casts require the document to be a ZenbeMex.Document and the
                // context to be a DocumentWriter3, or they throw.
                frameset = new ZenbeMex.Framesets.Frameset();
                frameset.SetFrameKind(FrameBorderKind.Main);

                ((ZenbeMex.Document)document).SetFrameset(frameset);
                FramesetParser.Parse((DocumentWriter3)param, frameset, true);
                continue;
            }

            if (name == StringTable2.Lookup(-2076397927))
            {
                SettingsReader.ParseSettingsRoot((DocumentWriter3)param);
                continue;
            }

            if (name == StringTable2.Lookup(-2076397953))
            {
                settings.KeywordsText = reader.ReadValueString();
                continue;
            }

            if (name == StringTable2.Lookup(-2076397930))
            {
                settings.ExpandLayoutLines = reader.ReadToggle();

                // The element's attributes are scanned for one name; a match is recorded with the
                // tracker and parsed into LayoutCpc.
                while (reader.HasAttributes())
                {
                    if (reader.GetLocalName() != StringTable2.Lookup(-2076934990))
                        continue;

                    param.GetTracker().RecordProperty();

                    settings.LayoutCpc = SettingsValueMaps.ParseCpc(reader.GetValue());
                }
                continue;
            }

            if (name == StringTable2.Lookup(-2076397891))
            {
                settings.ShowPageBoundaries = reader.ReadToggle();
                continue;
            }

            if (name == StringTable2.Lookup(-2076397976))
            {
                settings.AutoFormat = reader.ReadToggle();
                continue;
            }

            if (name == StringTable2.Lookup(-2076397907))
            {
                settings.ShowDrawings = reader.ReadToggle();
                continue;
            }

            if (name == StringTable2.Lookup(-2076397829))
            {
                settings.ShowFieldShading = reader.ReadToggle();
                continue;
            }

            if (name == StringTable2.Lookup(-2076397849))
            {
                settings.ShowLineNumbers = reader.ReadToggle();
                continue;
            }

            if (name == StringTable2.Lookup(-2076401405))
            {
                settings.ShowBookmarks = reader.ReadToggle();
                continue;
            }

            if (name == StringTable2.Lookup(-2076401361))
            {
                settings.LineNumberStart = reader.ReadIntValue();
                continue;
            }

            if (name == StringTable2.Lookup(-2076397872))
            {
                settings.CompatibilityLevel = WordEnumMappings.ParseNumberingKind(reader.ReadValueString());
                continue;
            }

            // Elements that match none of the names are passed over with SkipToEnd, and their
            // content is not applied to the settings.
            reader.SkipToEnd();
        }

        param.Finish();
    }
}
