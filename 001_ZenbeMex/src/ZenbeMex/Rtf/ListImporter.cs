/*
 * Imports nested list markup into document nodes by walking child elements with the shared
 * ElementReader. ReadList reads the list's attributes and sets the reader's continue-numbering
 * flag, then resolves a ListInfo from the style name and hands off to ReadListItems. ReadListItems
 * raises the reader's list level for the length of the list and sends each item to
 * ReadItemContent. ReadItemContent passes paragraphs to ParagraphImporter and calls back into
 * ReadList for nested lists, so the reader's list level follows the nesting depth. Each element's
 * attributes are read through MoveToNextAttribute before its children are read.
 */
using ZenbeMex;
using ZenbeMex.Lists;

namespace ZenbeMex.Rtf
{
    /// <summary>
    /// Reads lists and their items into the document.
    /// </summary>
    internal static class ListImporter
    {
        internal static void ReadList(ImportReader reader, CompositeNode parent, ListInfo listInfo)
        {
            // A list level of -1 on the reader means there is no enclosing list, so an explicit
            // continue or restart attribute only counts for a top-level list. Nested lists always
            // continue numbering. At top level an unspecified value (-1) leaves the current flag
            // as it is.
            int continueNumbering = ReadListAttributes(reader);
            if (reader.GetListLevel() == -1)
            {
                if (continueNumbering == 1)
                {
                    reader.SetContinueNumbering(true);
                }
                if (continueNumbering == 0)
                {
                    reader.SetContinueNumbering(false);
                }
            }
            else
            {
                reader.SetContinueNumbering(true);
            }

            // This parses as listInfo == null || (style name set && different). The passed-in
            // ListInfo is replaced when none was given or when the list names another style. A
            // null style name keeps the inherited ListInfo. The lookup result may be null, and
            // ReadListItemAttributes then ignores start values.
            if (listInfo == null || reader.GetStyleName() != null && reader.GetStyleName() != listInfo.GetStyleName())
            {
                listInfo = reader.GetListStyles().GetListInfo(reader.GetStyleName(), null, reader.GetStyleContext()) as ListInfo;
            }

            ReadListItems(reader, parent, listInfo);

            // When a top-level list ends, the flag is reset, so the next top-level list restarts
            // numbering unless its attributes say otherwise.
            if (reader.GetListLevel() == -1)
            {
                reader.SetContinueNumbering(false);
            }
        }

        internal static void ReadListItems(ImportReader reader, CompositeNode parent, ListInfo listInfo)
        {
            ElementReader elementReader = reader.GetElementReader();
            // The level goes up by one for the body and back down at the end. A top-level list,
            // starting from -1, therefore uses level 0, and each nested ReadList adds one.
            // ReadListItemAttributes uses this value as the ListLevels index.
            int level = reader.GetListLevel();
            reader.SetListLevel(level + 1);

            while (elementReader.ReadChildElement(StringTable.Get(-745851892)))
            {
                string name = elementReader.GetLocalName();
                if (name == StringTable.Get(-746092000))
                {
                    // Items of this kind only have one attribute checked for a warning. The
                    // in-item flag is cleared afterwards in every case.
                    reader.SetInListItem(true);
                    WarnAboutHeaderAttributes(reader);
                    ReadItemContent(reader, parent, StringTable.Get(-746092000), listInfo);
                    reader.SetInListItem(false);
                }
                else if (name == StringTable.Get(-746486556))
                {
                    bool wasInListItem = reader.IsInListItem();
                    reader.SetInListItem(true);
                    ReadListItem(reader, parent, listInfo);
                    // The earlier in-item state is kept only when the parent node is a footnote.
                    // In any other case the flag is cleared after the item.
                    reader.SetInListItem(parent.NodeType == NodeType.Footnote & wasInListItem);
                }
                else
                {
                    elementReader.Skip();
                }

                // After each child the flag is set to continue, so later children of this list
                // continue numbering even when ReadList set it to false.
                reader.SetContinueNumbering(true);
            }

            level = reader.GetListLevel();
            reader.SetListLevel(level - 1);
        }

        /// <summary>
        /// Reads the attributes of a list. Returns 1 to continue numbering, 0 to restart it and -1 when not specified.
        /// </summary>
        private static int ReadListAttributes(ImportReader reader)
        {
            // Cleared first so that a style name from an earlier list does not carry over into
            // this one. ReadList reads it after this method returns.
            reader.SetStyleName(null);
            ElementReader elementReader = reader.GetElementReader();
            int continueNumbering = -1;
            while (elementReader.MoveToNextAttribute())
            {
                if (reader.ReadCommonAttribute(elementReader))
                {
                    continue;
                }

                string name = elementReader.GetLocalName();
                if (name == StringTable.Get(-746092014))
                {
                    // The last matching attribute wins. The first name gives 1 only when its value
                    // equals the compared string, and 0 otherwise. The second name always gives 1.
                    continueNumbering = elementReader.GetValue() == StringTable.Get(-745846010) ? 1 : 0;
                }
                else if (name == StringTable.Get(-746092021))
                {
                    continueNumbering = 1;
                }
                else if (name == StringTable.Get(-745882630))
                {
                    reader.Warn(WarningType.MajorFormattingLoss, false, StringTable.Get(-746091545));
                }
                else
                {
                    // An attribute not handled by ReadCommonAttribute or by the checks above
                    // produces an unsupported-attribute warning that names the list element.
                    reader.WarnUnsupportedAttribute(StringTable.Get(-745851892), elementReader.GetLocalName());
                }
            }
            return continueNumbering;
        }

        private static void WarnAboutHeaderAttributes(ImportReader reader)
        {
            ElementReader elementReader = reader.GetElementReader();
            // Scans every attribute and warns once for each occurrence of the one name. Other
            // attributes are passed over with no warning.
            while (elementReader.MoveToNextAttribute())
            {
                if (elementReader.GetLocalName() == StringTable.Get(-745882630))
                {
                    reader.Warn(WarningType.MajorFormattingLoss, false, StringTable.Get(-746091561));
                }
            }
        }

        private static void ReadListItem(ImportReader reader, CompositeNode parent, ListInfo listInfo)
        {
            ReadListItemAttributes(reader, listInfo);
            ReadItemContent(reader, parent, StringTable.Get(-746486556), listInfo);
        }

        private static void ReadListItemAttributes(ImportReader reader, ListInfo listInfo)
        {
            ElementReader elementReader = reader.GetElementReader();
            while (elementReader.MoveToNextAttribute())
            {
                string name = elementReader.GetLocalName();
                if (name == StringTable.Get(-746091570))
                {
                    // Without a ListInfo the start value is ignored.
                    if (listInfo == null)
                    {
                        continue;
                    }

                    // The list is copied into the document and the copy replaces the ListInfo's
                    // list, so the changes below are made on the new copy.
                    listInfo.SetList(reader.GetDocument().Lists.AddCopy(listInfo.GetList()));
                    int startValue = elementReader.GetIntValue();
                    // Indexed by the reader's current list level. For a top-level list that is 0,
                    // because ReadListItems raised it from -1.
                    ListLevel listLevel = listInfo.GetList().ListLevels[reader.GetListLevel()];
                    // A valid start value is written to the level itself. An invalid one is stored
                    // as a level override instead, unless the list already has an override for
                    // that level; then the value is dropped.
                    if (ListLevel.IsValidStartAt(startValue))
                    {
                        listLevel.StartAt = startValue;
                        continue;
                    }

                    if (listInfo.GetList().HasLevelOverride(listLevel.GetLevelNumber()))
                    {
                        continue;
                    }

                    ListLevelOverride levelOverride = new ListLevelOverride(reader.GetDocument(), listLevel.GetLevelNumber());
                    levelOverride.StartAt = startValue;
                    levelOverride.HasStartAt = true;
                    listInfo.GetList().GetLevelOverrides().Add(levelOverride);
                }
                else if (name == StringTable.Get(-746091592) || name == StringTable.Get(-745882630))
                {
                    reader.Warn(WarningType.MajorFormattingLoss, false, StringTable.Get(-746091627));
                }
                else
                {
                    reader.WarnUnsupportedAttribute(StringTable.Get(-746486556), elementReader.GetLocalName());
                }
            }
        }

        private static void ReadItemContent(ImportReader reader, CompositeNode parent, string parentName, ListInfo listInfo)
        {
            ElementReader elementReader = reader.GetElementReader();
            // Only the first paragraph-type child gets isFirst = true. Nested lists and warned
            // elements neither use nor reset it.
            bool isFirst = true;
            while (elementReader.ReadChildElement(parentName))
            {
                string name = elementReader.GetLocalName();
                if (name == StringTable.Get(-745837290) || name == StringTable.Get(-745837218))
                {
                    ParagraphImporter.ReadParagraph(reader, elementReader.GetLocalName(), parentName, parent, listInfo, isFirst);
                    isFirst = false;
                }
                else if (name == StringTable.Get(-745851892))
                {
                    // For a nested list, the call back into ReadList raises the list level again
                    // and reuses the same parent node, so nested items land in the same container.
                    ReadList(reader, parent, listInfo);
                }
                else if (name == StringTable.Get(-746091646) || name == StringTable.Get(-745670523))
                {
                    // These two elements trigger a data-loss warning that names the enclosing
                    // element. They are not passed to Skip here.
                    reader.Warn(WarningType.DataLoss, true, parentName);
                }
                else
                {
                    elementReader.Skip();
                }
            }
        }
    }
}
