/*
 * Writes a document's list data into one XML part. ExportAll opens the part and its root, then
 * writes picture bullets, list definitions, lists and the default list id in that order, and
 * closes the part. Each definition is written with its index as an attribute, and each list refers
 * back to its definition by that same index under the same looked-up name. Definitions and level
 * overrides both use WriteListLevel for level contents.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;

internal static class ListDocumentExporter
{
    internal static void ExportAll(ChartContext3 context)
    {
        DocumentBase document = context.GetSourceDocument();
        // The whole part is skipped when there are no definitions and no lists; picture bullets
        // alone do not cause a part to be written.
        if (document.Lists.GetListDefinitionCount() == 0 && document.Lists.Count == 0)
            return;

        XmlWriter writer = context.OpenPart(StringTable2.Lookup(-2076426205), StringTable2.Lookup(-2076426153), context.GetPartSettings().GetContentType());
        // The writer is passed back to context.OpenPart before the root is written; the later
        // helpers get it through context.GetWriter.
        context.OpenPart(writer);
        writer.WriteDocument(StringTable2.Lookup(-2076426108));
        WritePictureBullets(document, context);
        WriteListDefinitions(document, context);
        WriteLists(document, context);
        WriteListSettings(document, context);
        writer.EndDocument();
        context.ClosePart();
    }

    private static void WriteListSettings(DocumentBase document, ChartContext3 context)
    {
        object defaultListId = document.Lists.GetDefaultListId();
        if (defaultListId != null)
            context.GetWriter().WriteElement(StringTable2.Lookup(-2076426070), (int)defaultListId);
    }

    private static void WritePictureBullets(DocumentBase document, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        for (int i = 0; i < document.Lists.GetPictureBulletCount(); i++)
        {
            Shape shape = document.Lists.GetPictureBullet(i);
            writer.StartElement(StringTable2.Lookup(-2076426032));
            // The bullet's position in the collection is written as its attribute value.
            writer.WriteAttribute(StringTable2.Lookup(-2076425989), i);
            // Anchored shapes are bracketed by BeginShape and EndShape on the context.
            if (shape.GetAnchor() != null)
                context.BeginShape(shape);

            // VML shapes go inside an extra wrapper element; other shapes are written by the start
            // and end calls of ShapeLayoutWriter.
            if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml)
            {
                writer.StartElement(StringTable2.Lookup(-2076421750));
                VmlShapeWriter.Write(shape, writer, context);
                writer.EndElement();
                writer.EndElement();
            }
            else
            {
                ShapeLayoutWriter.WriteShapeStart(shape, context);
                ShapeLayoutWriter.WriteShapeEnd(shape, context);
            }

            if (shape.GetAnchor() != null)
                context.EndShape(shape);
            writer.EndElement();
        }
    }

    private static void WriteListDefinitions(DocumentBase document, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        Document fullDocument = document as Document;
        // The extended flag is written only for a full Document whose compatibility version is 15
        // or higher; any other DocumentBase never gets it.
        bool writeExtendedFlag = fullDocument != null
            && fullDocument.GetCompatibilitySettings() != null
            && (int)fullDocument.GetCompatibilitySettings().GetVersion() >= 15;

        for (int i = 0; i < document.Lists.GetListDefinitionCount(); i++)
        {
            ListDefinition3 definition = document.Lists.GetListDefinition(i);
            writer.StartElement(StringTable2.Lookup(-2076426004));
            writer.WriteAttribute(StringTable2.Lookup(-2076425456), i);
            if (writeExtendedFlag)
                writer.WriteBoolValue(StringTable2.Lookup(-2076425414), definition.GetExtendedFlag());
            writer.WriteElement(StringTable2.Lookup(-2076425379), ValueConverter8.IntToString(definition.GetDefinitionId()));
            writer.WriteElement(StringTable2.Lookup(-2076425400), CharacterFormatter.Format(definition.GetMultiLevelType()));
            writer.WriteElement(StringTable2.Lookup(-2076425359), ValueConverter8.IntToString(definition.GetTemplateCode()));
            writer.WriteElement(StringTable2.Lookup(-2076419453), definition.GetName());
            // The style link and the numbering style link are both written from GetStyleIndex.
            if (definition.HasStyleLink())
                writer.WriteElement(StringTable2.Lookup(-2076425364), context.GetStyleId(definition.GetStyleIndex()));

            // A definition with a numbering style link writes no levels of its own; otherwise each
            // level is written in order.
            if (definition.HasNumStyleLink())
            {
                writer.WriteElement(StringTable2.Lookup(-2076425326), context.GetStyleId(definition.GetStyleIndex()));
            }
            else
            {
                for (int level = 0; level < definition.GetLevels().Count; level++)
                    WriteListLevel(definition.GetLevels()[level], context);
            }

            writer.EndElement();
        }
    }

    private static void WriteLists(DocumentBase document, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        foreach (List list in document.Lists)
        {
            // A list whose definition is not in the collection, where IndexOfDefinition returns a
            // negative value, is skipped entirely.
            int definitionIndex = document.Lists.IndexOfDefinition(list.GetDefinition());
            if (definitionIndex >= 0)
            {
                writer.StartElement(StringTable2.Lookup(-2076425339));
                writer.WriteAttribute(StringTable2.Lookup(-2076425295), list.ListId);
                // The durable id is written only when it is nonzero and the target version is 16
                // or higher.
                if (list.GetDurableId() != 0 && (int)context.GetTargetVersion() >= 16)
                    writer.WriteAttribute(StringTable2.Lookup(-2076400292), list.GetDurableId());
                writer.WriteElement(StringTable2.Lookup(-2076425456), definitionIndex);

                foreach (LevelOverride levelOverride in list.GetLevelOverrides())
                {
                    writer.StartElement(StringTable2.Lookup(-2076425309));
                    writer.WriteAttribute(StringTable2.Lookup(-2076425257), levelOverride.GetLevel().GetLevelIndex());
                    // A start override and a full level are written independently; an override
                    // with neither still writes its element with the level index.
                    if (levelOverride.HasStartOverride)
                        writer.WriteElement(StringTable2.Lookup(-2076425278), levelOverride.StartOverride, 0);
                    if (levelOverride.HasLevelOverride)
                        WriteListLevel(levelOverride.GetLevel(), context);
                    writer.EndElement();
                }

                writer.EndElement();
            }
        }
    }

    private static void WriteListLevel(ListLevel level, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        writer.StartElement(StringTable2.Lookup(-2076425228));
        writer.WriteAttribute(StringTable2.Lookup(-2076425257), level.GetLevelIndex());
        // The attribute is always written, with a looked-up value when the level is tentative and
        // an empty string otherwise.
        writer.WriteTextAttribute(StringTable2.Lookup(-2076425248), level.IsTentative ? StringTable2.Lookup(-2076898735) : string.Empty);
        if (level.HasStartAt)
            writer.WriteElement(StringTable2.Lookup(-2076425706), level.StartAt);

        WriteNumberFormat(level, context);

        if (level.HasRestartAfterLevel())
            writer.WriteElement(StringTable2.Lookup(-2076425728), level.RestartAfterLevel + 1);
        // The style reference is skipped when the index equals 12287.
        if (level.GetStyleIndex() != 12287)
            writer.WriteElement(StringTable2.Lookup(-2076425675), context.GetStyleId(level.GetStyleIndex()));
        writer.WriteAttribute(StringTable2.Lookup(-2076425690), level.IsLegal);
        // The trailing character is written only when it differs from Tab.
        if (level.TrailingCharacter != ListTrailingCharacter.Tab)
            writer.WriteElement(StringTable2.Lookup(-2076425648), CharacterFormatter.Format(level.TrailingCharacter));

        // The number-format text is written when it passes StringHelper.IsValid or was explicitly
        // set, with control characters escaped.
        if (StringHelper.IsValid(level.NumberFormat) || level.IsNumberFormatSet)
        {
            writer.StartElement(StringTable2.Lookup(-2076425661));
            writer.WriteElementString(StringTable2.Lookup(-2076420148), ValueConverter8.EscapeControlChars(level.NumberFormat));
            writer.EndElement();
        }

        if (level.HasPictureBullet())
            writer.WriteElement(StringTable2.Lookup(-2076425613), level.GetPictureBulletId());
        if (level.IsLegacy())
        {
            // Legacy levels get one element carrying three name/value pairs: the legacy flag, the
            // space and the indent.
            writer.WriteElement(StringTable2.Lookup(-2076425628), new object[]
            {
                StringTable2.Lookup(-2076425628), level.IsLegacy(),
                StringTable2.Lookup(-2076425579), level.GetLegacySpace(),
                StringTable2.Lookup(-2076425543), level.GetLegacyIndent()
            });
        }

        // The alignment text depends on whether the context's resolver is CompatMode.Strict.
        writer.WriteElement(StringTable2.Lookup(-2076425556), CharacterFormatter.Format(level.Alignment, context.GetResolver() == CompatMode.Strict));
        ShadingWriter2.WriteParagraphProperties(level.GetParagraphProperties(), context);
        // The level's run properties are passed as both arguments.
        NodeWriter4.WriteRunProperties(level.GetRunProperties(), level.GetRunProperties(), context);
        writer.EndElement();
    }

    private static void WriteNumberFormat(ListLevel level, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        // Custom styles write a nested structure with two branches. The first carries the custom
        // style and, when valid, the custom format string. The second always carries the Arabic
        // style. Every other style writes a single element.
        if (level.NumberStyle == NumberStyle.Custom)
        {
            writer.StartElement(StringTable2.Lookup(-2076319613));
            writer.StartElement(StringTable2.Lookup(-2076319526));
            writer.WriteTextAttribute(StringTable2.Lookup(-2076319542), StringTable2.Lookup(-2076792820));
            writer.WriteElement(StringTable2.Lookup(-2076425506), new object[]
            {
                StringTable2.Lookup(-2076420148), EnumStringConverter.FormatNumberStyle(level.NumberStyle),
                StringTable2.Lookup(-2076420895), StringHelper.IsValid(level.GetCustomNumberFormat()) ? level.GetCustomNumberFormat() : null
            });
            writer.EndElement(StringTable2.Lookup(-2076319526));
            writer.StartElement(StringTable2.Lookup(-2076319515));
            writer.WriteElement(StringTable2.Lookup(-2076425506), EnumStringConverter.FormatNumberStyle(NumberStyle.Arabic));
            writer.EndElement(StringTable2.Lookup(-2076319515));
            writer.EndElement(StringTable2.Lookup(-2076319613));
            return;
        }

        writer.WriteElement(StringTable2.Lookup(-2076425506), EnumStringConverter.FormatNumberStyle(level.NumberStyle));
    }
}
