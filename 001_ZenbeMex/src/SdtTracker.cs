/*
 * Validates custom XML parts at save time and keeps structured document tag mappings in step with
 * any part ids it rewrites. ProcessDocument runs first: for OOXML saves it drops parts whose
 * fgyq() is false. Then, when context.bxdg() holds, it rewrites or reports every part whose
 * non-empty Id does not match GuidIdPattern, recording each old-to-new pair in replacedIds.
 * ProcessTag, called per tag afterwards, uses that map to point a mapping that lost its part back
 * at the new id, and writes formatted dates into mapped parts. Warnings reach the save's
 * WarningCallback only when one is set.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Markup;
using ZenbeMex.Saving;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class SdtTracker
{
    private readonly SaveContext2 context;
    /// <summary>
    /// Maps an old part id to its replacement id; it is cleared at the start of each
    /// ProcessDocument, so ProcessTag only sees ids rewritten for the current document.
    /// </summary>
    private readonly StringKeyedDictionary<string> replacedIds = new StringKeyedDictionary<string>();

    internal SdtTracker(SaveContext2 context)
    {
        this.context = context;
    }

    /// <summary>
    /// Ids matching this pattern are accepted and left alone; the match ignores case.
    /// </summary>
    private static readonly Regex GuidIdPattern = new Regex(
        StringTable.cgza(1247351938),
        RegexOptions.Compiled | RegexOptions.IgnoreCase);

    /// <summary>
    /// Запускает валидатор XML-частей. Для DOCX при сохранении 
    /// удаляет ненужные XML-части.
    /// </summary>
    /// <param name="document">
    /// Текущий документ
    /// </param>
    internal void ProcessDocument(Document document)
    {
        if (context.bxbu is OoxmlSaveOptions)
            RemoveInvalidParts(document);

        if (!context.bxdg())
            return;

        replacedIds.Clear();

        foreach (CustomXmlPart part in GetPartsWithForeignIds(document))
        {
            // The export mode decides between rewriting the id and only warning: with
            // ExportMode3.None the part keeps its id and a Hint is issued.
            if (GetExportMode() != ExportMode3.None)
            {
                string oldId = part.Id;
                // The replacement is a new Guid formatted with a table format string and
                // upper-cased; the old id is mapped to it before the warning is sent.
                part.Id = Guid.NewGuid().ToString(StringTable.cgza(1247024545)).ToUpper();

                if (!replacedIds.ContainsKey(oldId))
                    replacedIds.Add(oldId, part.Id);
                Warn(WarningType.MinorFormattingLoss, WarningSource.Validator,
                    string.Format(StringTable.cgza(1247351878), oldId, part.Id));
            }
            else
            {
                Warn(WarningType.Hint, WarningSource.Validator, string.Format(StringTable.cgza(1247349701), part.Id));
            }
        }
    }

    internal void ProcessTag(StructuredDocumentTag tag, CustomXmlMappingContext mappingContext)
    {
        if (!context.bxdg())
            return;

        XmlMapping mapping = tag.XmlMapping;
        // Tags whose mapping reports fhea() are skipped entirely.
        if (mapping.fhea())
            return;

        if (mapping.CustomXmlPart == null)
        {
            // если CustomXmlPart оказался потерян в результате сохранения и валидации 
            // и в словаре нашлась подмена для его Id, то подменяем Id обратно
            if (replacedIds.ContainsKey(mapping.StoreItemId))
                mapping.fhdx(replacedIds[mapping.StoreItemId]);
        }
        else
        {
            // For a tag that still has its part and satisfies fhbq(), FullDate is written in
            // DateDisplayFormat and the store item id is registered with the mapping context.
            if (tag.fhbq())
            {
                mapping.fhdv(tag.FullDate.ToString(tag.DateDisplayFormat));
                mappingContext.cvun(mapping.StoreItemId);
            }
        }
    }

    private void RemoveInvalidParts(Document document)
    {
        // Walks backwards so RemoveAt does not shift the indices still to be visited.
        for (int index = document.CustomXmlParts.Count - 1; index >= 0; index--)
        {
            CustomXmlPart part = document.CustomXmlParts[index];
            if (!part.fgyq())
            {
                document.CustomXmlParts.RemoveAt(index);
                Warn(WarningType.DataLossCategory, WarningSource.Validator,
                    string.Format(StringTable.cgza(1247349556), part.Id));
            }
        }
    }

    private static List<CustomXmlPart> GetPartsWithForeignIds(Document document)
    {
        // Collects the matches into a list before the caller starts changing Id values; parts
        // whose Id fails HasContent are never included.
        List<CustomXmlPart> parts = new List<CustomXmlPart>();
        foreach (CustomXmlPart part in document.CustomXmlParts)
        {
            if (StringHelper.HasContent(part.Id) && !IsGuidId(part.Id))
                parts.Add(part);
        }

        return parts;
    }

    private static bool IsGuidId(string id)
    {
        return GuidIdPattern.IsMatch(id);
    }

    private void Warn(WarningType type, WarningSource source, string description)
    {
        if (context.bxbr.WarningCallback != null)
            context.bxbr.WarningCallback.Warning(new WarningInfo(type, source, description));
    }

    private ExportMode3 GetExportMode()
    {
        return LoadContext.cetk(context.bxbr.fdcp(), context.bxbu as OoxmlSaveOptions);
    }
}
