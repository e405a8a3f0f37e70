/*
 * Visits text-bearing records and appends their distinct, non-empty lines to a caller-owned list,
 * in order of first appearance. Text entities, image labels, multileader lines, multileader
 * contexts and table entries each contribute. Lines are split on Environment.NewLine and checked
 * with List.Contains, so each add costs a scan of the whole list.
 */
using System;
using System.Collections.Generic;

[TagAttribute]
internal sealed class LineCollector : RecordVisitor
{
    private List<string> lines;
    /// <summary>
    /// The list is held by reference, so lines already in it count as seen and results appear in
    /// the caller's list.
    /// </summary>
    internal LineCollector(List<string> lines)
    {
        this.lines = lines;
    }

    public override void VisitRecord71(TextEntity entity)
    {
        if (entity == null)
            return;
        // Splitting on Environment.NewLine breaks only at that exact sequence, and
        // RemoveEmptyEntries drops blank lines.
        foreach (string line in entity.GetPlainText().Split(new[]{ Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (!lines.Contains(line))
                lines.Add(line);
        }
    }
    public override void VisitRecord72(ImageObject image)
    {
        if (image == null)
            return;
        if (string.IsNullOrEmpty(image.GetLabel()))
            return;
        if (!lines.Contains(image.GetLabel()))
            lines.Add(image.GetLabel());
    }
    public override void VisitRecord69(MultiLeaderObject leader)
    {
        if (leader == null)
            return;
        foreach (DocumentSettings3 leaderLine in leader.GetLeaderLines())
        {
            if (string.IsNullOrEmpty(leaderLine.GetAuthor()))
                continue;
            string[] parts;
            int index;
            string part;
            parts = leaderLine.GetAuthor().Split(new[]{ Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            for (index = 0; index < parts.Length; index++)
            {
                part = parts[index];
                if (!lines.Contains(part))
                    lines.Add(part);
            }
        }
        // The context's lines are collected through the same path as a standalone ImageSettings
        // record.
        if (leader.GetContext() != null)
            VisitRecord70(leader.GetContext());
    }
    public override void VisitRecord70(ImageSettings settings)
    {
        if (settings == null)
            return;
        // Only a set, non-empty Effect value yields lines.
        if (!settings.Effect().IsSet)
            return;
        if (string.IsNullOrEmpty(settings.Effect().Value))
            return;
        string[] separators = new[]{ Environment.NewLine };
        string[] rawLines;
        int lineIndex;
        string rawLine;
        rawLines = settings.Effect().Value.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        string[] plainLines;
        int plainIndex;
        string plainLine;
        for (lineIndex = 0; lineIndex < rawLines.Length; lineIndex++)
        {
            rawLine = rawLines[lineIndex];
            // Each raw line is converted to plain text and split again, so any line breaks in the
            // converted text also separate entries.
            plainLines = MTextPlainConverter.ToPlainText(rawLine).Split(separators, StringSplitOptions.RemoveEmptyEntries);
            for (plainIndex = 0; plainIndex < plainLines.Length; plainIndex++)
            {
                plainLine = plainLines[plainIndex];
                if (!lines.Contains(plainLine))
                {
                    lines.Add(plainLine);
                }
            }
        }
    }
    public override void VisitRecord79(TableObject table)
    {
        if (table == null)
            return;

        foreach (AttributeDispatcher entry in table.GetEntries())
        {
            if (!entry.GetAttributeHandler1().IsSet)
                continue;
            // Only entries whose handler value is 1 and whose text is non-empty and not yet listed
            // are added.
            if (entry.GetAttributeHandler1().Value == 1 && !string.IsNullOrEmpty(entry.GetAttributeSink11().Value) && !lines.Contains(entry.GetAttributeSink11().Value))
                lines.Add(entry.GetAttributeSink11().Value);
        }
    }
}
