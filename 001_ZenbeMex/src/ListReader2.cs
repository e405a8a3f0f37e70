/*
 * Reads a numbering element from a WordMlReader into list definitions and their levels.
 * ReadNumbering walks the children and dispatches shape definitions, list definitions and a third
 * kind handled by czvr. Each list definition is registered in the reader.akhs().Lists collection
 * and mapped by its index attribute in the reader's dzbc() table. Style names found on lists and
 * levels are only stored in the reader's name maps; ResolvePendingReferences turns them into
 * objects afterwards. FontWriter3 and WordMlConverter fill two sub-objects of each level.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using System;
using System.Collections.Generic;

internal sealed partial class ListReader2
{
    private readonly WordMlConverter converter;
    private readonly FontWriter3 fontWriter;
    private readonly IShapeFinder shapeFinder;

    internal ListReader2(WordMlConverter converter, FontWriter3 fontWriter, IShapeFinder shapeFinder)
    {
        this.converter = converter;
        this.fontWriter = fontWriter;
        this.shapeFinder = shapeFinder;
    }

    internal void ReadNumbering(WordMlReader reader)
    {
        ReaderBase2 xml = reader.GetReader();
        // When dzbi().fgju() is true, the element is left unread after FlushWarning.
        if (reader.dzbi().fgju())
        {
            xml.FlushWarning();
            return;
        }
        // bcub advances through the children of the named element and returns false at its end.
        // Each child is dispatched by local name, and unknown ones are skipped whole.
        while (xml.bcub(StringTable2.Lookup(-2076661261)))
        {
            string name = xml.GetLocalName();
            if (name == StringTable2.Lookup(-2076661283))
            {
                ReadShapeDefinitions(reader);
            }
            else if (name == StringTable2.Lookup(-2076661311))
            {
                ReadListDefinition(reader);
            }
            else if (name == StringTable2.Lookup(-2076872756))
            {
                czvr(reader);
            }
            else
            {
                xml.SkipToEnd();
            }
        }
    }

    private void ReadShapeDefinitions(WordMlReader reader)
    {
        ReaderBase2 xml = reader.GetReader();
        // The attribute, default 0, must equal the collection's fgdp() value; otherwise reading
        // stops with InvalidOperationException.
        if (xml.GetAttributeInt(StringTable2.Lookup(-2076661265), 0) != reader.akhs().Lists.fgdp())
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076661743));
        }
        while (xml.bcub(StringTable2.Lookup(-2076661283)))
        {
            if (xml.GetLocalName() == StringTable2.Lookup(-2076875575))
            {
                // Without a shape finder the shape child is skipped. With one, every shape it
                // returns is added through fgdl.
                if (shapeFinder == null)
                {
                    xml.SkipToEnd();
                }
                else
                {
                    foreach (ShapeBase shape in shapeFinder.FindShapes(reader))
                    {
                        reader.akhs().Lists.fgdl((Shape)shape);
                    }
                }
            }
            else
            {
                xml.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Builds one list definition, or reuses an already registered list with the same id, and maps
    /// it under its index attribute in dzbc().
    /// </summary>
    private void ReadListDefinition(WordMlReader reader)
    {
        ListDefinition3 list = null;
        ReaderBase2 xml = reader.GetReader();
        int listId = 0;
        ListTemplateKind templateKind = ListTemplateKind.HybridMultiLevel;
        int templateCode = 0;
        string listName = null;
        string styleName = null;
        int listIndex = 0;
        bool hasListId = false;
        // Only the index attribute is kept from the opening tag, and it defaults to 0.
        while (xml.HasAttributes())
        {
            if (xml.GetLocalName() == StringTable2.Lookup(-2076661679))
            {
                listIndex = xml.ValueInt();
            }
        }
        int levelCount = 0;
        while (xml.bcub(StringTable2.Lookup(-2076661311)))
        {
            string name = xml.GetLocalName();
            if (name == StringTable2.Lookup(-2076661695))
            {
                hasListId = true;
                listId = ValueConverter8.ParseLastEightHex(xml.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076914704))
            {
                listName = xml.ReadValueString();
            }
            else if (name == StringTable2.Lookup(-2076407775))
            {
                templateCode = ValueConverter8.ParseLastEightHex(xml.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076770001))
            {
                // The list is created on the first level element, from the id, template kind and
                // code read so far. Those children reach the constructor only when they come
                // before the first level.
                if (list == null)
                {
                    list = new ListDefinition3(reader.akhs(), listId, templateKind, templateCode);
                    list.crzj(listName);
                }
                int levelIndex = xml.GetAttributeInt(StringTable2.Lookup(-2076407706), 0);
                // An index of -1 after other levels resets level 0 to no numbering and skips the
                // element. As the first level, -1 is treated as index 0 and read normally.
                if (levelIndex == -1 && levelCount > 0)
                {
                    list.crzr()[0].NumberStyle = NumberStyle.None;
                    list.crzr()[0].fggo(-1);
                    list.crzr()[0].NumberFormat = string.Empty;
                    list.crzr()[0].fggz().bfvx();
                    reader.GetReader().SkipToEnd();
                }
                else
                {
                    if (levelIndex == -1)
                    {
                        levelIndex = 0;
                    }
                    ReadListLevel(list.crzr()[levelIndex], reader);
                }
                levelCount++;
            }
            else if (name == StringTable2.Lookup(-2076661634))
            {
                templateKind = ListEnumMaps.ParseNumberKind(xml.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076407743))
            {
                styleName = xml.ReadValueString();
            }
            else if (name == StringTable2.Lookup(-2076661644))
            {
                styleName = xml.ReadValueString();
            }
            else
            {
                xml.SkipToEnd();
            }
        }
        // If a list with this id is already registered, the index maps to that list and the one
        // just built is dropped. Without an id element, the lookup uses id 0.
        ListDefinition3 existing = reader.akhs().Lists.fgdn(listId);
        if (existing != null)
        {
            reader.dzbc()[listIndex] = existing;
            return;
        }
        if (list == null)
        {
            list = new ListDefinition3(reader.akhs(), listId, templateKind, templateCode);
            list.crzj(listName);
        }
        // A list read without an id element gets a new id from fgdl().
        if (!hasListId)
        {
            listId = reader.akhs().Lists.fgdl();
            list.crzj(listId);
        }
        // Style names are kept here and resolved by name later in ResolvePendingReferences.
        if (styleName != null)
        {
            reader.GetListNames()[list] = styleName;
        }
        reader.akhs().Lists.fgdn(list);
        reader.dzbc()[listIndex] = list;
    }

    private void ReadListLevel(ZenbeMex.Lists.ListLevel level, WordMlReader reader)
    {
        ReaderBase2 xml = reader.GetReader();
        bool attributeFlag = false;
        while (xml.HasAttributes())
        {
            string name = xml.GetLocalName();
            if (name == StringTable2.Lookup(-2076407661))
            {
                ValueConverter8.ParseLastEightHex(xml.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076407672))
            {
                attributeFlag = xml.ValueBool();
            }
        }
        // The attribute flag defaults to false, and StartAt is reset to 0, so a level without a
        // start child starts at 0.
        level.fgfo = attributeFlag;
        level.StartAt = 0;
        while (xml.bcub(StringTable2.Lookup(-2076770001)))
        {
            string name = xml.GetLocalName();
            if (name == StringTable2.Lookup(-2077014167))
            {
                level.fggn(xml.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076407624))
            {
                level.IsLegal = xml.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076407628))
            {
                level.Alignment = ListEnumMaps.ParseLevelAlignment(xml.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076661608))
            {
                // Codes 62 and 63 map to a custom format string and NumberStyle.Custom. Any other
                // code is cast straight to NumberStyle; for example, 4 becomes (NumberStyle)4.
                int numberCode = xml.ReadIntValue();
                string customFormat = GetCustomNumberFormat(numberCode);
                if (StringHelper.IsValid(customFormat))
                {
                    level.NumberStyle = NumberStyle.Custom;
                    level.fggo(customFormat);
                }
                else
                {
                    level.NumberStyle = (NumberStyle)numberCode;
                }
            }
            else if (name == StringTable2.Lookup(-2076316310))
            {
                fontWriter.eexm(reader, level.fggz(), level.fgha());
            }
            else if (name == StringTable2.Lookup(-2076316807))
            {
                converter.Send(reader, level.fgha());
            }
            else if (name == StringTable2.Lookup(-2076407648))
            {
                reader.GetListLevelNames()[level] = xml.ReadValueString();
            }
            else if (name == StringTable2.Lookup(-2076407597))
            {
                // Attributes are applied in turn. Unknown ones raise a MinorFormattingLoss warning
                // instead of stopping the read.
                while (xml.HasAttributes())
                {
                    string attribute = xml.GetLocalName();
                    if (attribute == StringTable2.Lookup(-2076407597))
                    {
                        level.fggn(xml.ValueBool());
                    }
                    else if (attribute == StringTable2.Lookup(-2076407025))
                    {
                        level.fggr(xml.ValueInt());
                    }
                    else if (attribute == StringTable2.Lookup(-2076406979))
                    {
                        level.fghc(xml.ValueInt());
                    }
                    else
                    {
                        xml.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.WordML, xml.GetLocalName());
                    }
                }
            }
            else if (name == StringTable2.Lookup(-2076407602))
            {
                // The stored value is one less than the read one; for example, 1 becomes 0.
                level.fggo(xml.ReadIntValue() - 1);
            }
            else if (name == StringTable2.Lookup(-2076407555))
            {
                level.TrailingCharacter = ListEnumMaps.ParseTrailingCharacter(xml.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076407574))
            {
                while (xml.HasAttributes())
                {
                    string attribute = xml.GetLocalName();
                    if (attribute == StringTable2.Lookup(-2076800189))
                    {
                        level.fggn(ConvertLevelText(xml.GetValue()));
                    }
                    else if (attribute == StringTable2.Lookup(-2076897377))
                    {
                        // A true value clears the level text to an empty string, and false leaves
                        // it as it was.
                        if (xml.ValueBool())
                        {
                            level.fggn(string.Empty);
                        }
                    }
                    else
                    {
                        xml.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.WordML, xml.GetLocalName());
                    }
                }
            }
            else if (name == StringTable2.Lookup(-2076407580))
            {
                level.fggq(xml.ReadIntValue());
            }
            else
            {
                xml.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// For each index 0 to 9, replaces the looked-up prefix followed by the digits of index + 1
    /// with the character whose code is index. For example, the prefix followed by 3 becomes
    /// (char)2.
    /// </summary>
    private static string ConvertLevelText(string text)
    {
        for (int index = 0; index < 10; index++)
        {
            text = text.Replace(StringTable2.Lookup(-2076896335) + (index + 1).ToString(), ((char)index).ToString());
        }
        return text;
    }

    /// <summary>
    /// Must run after ReadNumbering has filled the reader's name maps. Each list and each level
    /// receives what cpzk returns for its stored name, with 12 as the second argument for lists and
    /// 12287 for levels.
    /// </summary>
    internal static void ResolvePendingReferences(WordMlReader reader)
    {
        foreach (KeyValuePair<ListDefinition3, string> listEntry in reader.GetListNames())
        {
            ListDefinition3 list = listEntry.Key;
            string styleName = listEntry.Value;
            list.crzo(reader.cpzk(styleName, 12));
        }
        foreach (KeyValuePair<ZenbeMex.Lists.ListLevel, string> levelEntry in reader.GetListLevelNames())
        {
            ZenbeMex.Lists.ListLevel level = levelEntry.Key;
            string styleName = levelEntry.Value;
            level.fggp(reader.cpzk(styleName, 12287));
        }
    }

    /// <summary>
    /// Only 62 and 63 have a custom format. Other codes return string.Empty, and the caller's
    /// IsValid test decides the fallback.
    /// </summary>
    private static string GetCustomNumberFormat(int numberCode)
    {
        switch (numberCode)
        {
        case 62:
            return StringTable2.Lookup(-2077014524);
        case 63:
            return StringTable2.Lookup(-2077014493);
        default:
            return string.Empty;
        }
    }
}
