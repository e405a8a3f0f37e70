/*
 * Finds tag text in a document with a regular expression and turns each match into a field, a
 * merge-field object or a MustacheTag. Every entry point builds a new Usa and runs CollectTags,
 * whose callback records each match as a TagMatch and skips the replacement so the document text
 * is untouched; the list is then processed in order. Only InsertFields edits the document: it
 * deletes each tag's text, possibly across runs and paragraph breaks, and inserts a field at the
 * node RemoveTagText returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.MailMerging;
using ZenbeMex.Replacing;

namespace ZenbeMex.utils;
internal sealed class Usa
{
    private sealed class FieldDefinition
    {
        private readonly string code;

        private readonly string result;

        internal FieldDefinition(string code, string result)
        {
            this.code = code;
            this.result = result;
        }

        internal string GetCode()
        {
            return this.code;
        }

        internal string GetResult()
        {
            return this.result;
        }

    }

    private sealed class TagMatch
    {
        private readonly string text;

        private readonly Run run;

        private readonly int offset;

        private readonly int length;

        private readonly string name;

        private readonly string format;

        private readonly int initialRunLength;

        internal TagMatch(string text, Run run, int offset, int length, string name, string format)
        {
            this.text = text;
            this.run = run;
            this.initialRunLength = run.Text.Length;
            this.offset = offset;
            this.length = length;
            this.name = name;
            this.format = format;
        }

        public string GetText()
        {
            return this.text;
        }

        public Run GetRun()
        {
            return this.run;
        }

        public int GetCurrentOffset()
        {
            // Shifts the captured offset left by the characters the run has lost since capture.
            // Example: offset 10 in a 30-character run that now has 22 characters gives 2.
            return this.GetOffset() - (this.initialRunLength - this.GetRun().Text.Length);
        }

        public int GetOffset()
        {
            return this.offset;
        }

        internal int GetLength()
        {
            return this.length;
        }

        internal string GetName()
        {
            return this.name;
        }

        internal string GetFormat()
        {
            return this.format;
        }
    }

    private sealed class TagCollector : IReplacingCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IList<Usa.TagMatch> tags;

        internal TagCollector(IList<Usa.TagMatch> tags)
        {
            this.tags = tags;
        }

        public ReplaceAction Replacing(ReplacingArgs args)
        {
            // Group 1 of the tag match is split again by tagPartsRegex: its group 1, trimmed and
            // stripped of double quotes, becomes the name, and its group 2 the format.
            Match match = Usa.tagPartsRegex.Match(args.Match.Groups[1].Value.Trim());
            string text = match.Groups[1].Value.Trim().Trim(new char[]
            {
                '"'
            });
            string value = match.Groups[2].Value;
            Usa.TagMatch item = new Usa.TagMatch(args.Match.Value, (Run)args.MatchNode, args.MatchOffset, args.Match.Length, text, value);
            this.tags.Add(item);
            // Skip leaves the matched text in place, so the Replace call only gathers matches.
            return ReplaceAction.Skip;
        }
    }

    private static readonly Regex tagRegex = new Regex(iEb.i(-613172811));
    private readonly Document document;

    private readonly List<Usa.TagMatch> tags = new List<Usa.TagMatch>();
    private static readonly Regex tagPartsRegex = new Regex(iEb.i(-613172845));

    private Usa(Document document)
    {
        this.document = document;
    }

    internal static IList<Tsa> e(Document document)
    {
        Usa usa = new Usa(document);
        return usa.ReplaceWithFields();
    }

    internal static IEnumerable<bga> f(Document document)
    {
        Usa usa = new Usa(document);
        return usa.GetMergeFieldsFromTags();
    }

    internal static IEnumerable<MustacheTag> g(Document document)
    {
        Usa usa = new Usa(document);
        return usa.GetMustacheTagsFromTags();
    }

    private IList<Tsa> ReplaceWithFields()
    {
        this.CollectTags();
        return this.InsertFields();
    }

    private IEnumerable<bga> GetMergeFieldsFromTags()
    {
        this.CollectTags();
        return this.CreateMergeFields();
    }

    private IEnumerable<MustacheTag> GetMustacheTagsFromTags()
    {
        this.CollectTags();
        return this.CreateMustacheTags();
    }

    private void CollectTags()
    {
        FindReplaceOptions options = new FindReplaceOptions(new Usa.TagCollector(this.tags));
        // Replace only drives the TagCollector callback; the empty replacement is never applied
        // because the callback always skips.
        this.document.Range.Replace(tagRegex, string.Empty, options);
    }

    private IList<Tsa> InsertFields()
    {
        DocumentBuilder documentBuilder = new DocumentBuilder(this.document);
        List<Tsa> list = new List<Tsa>();

        foreach (Usa.TagMatch current in this.tags)
        {
            // Removal comes before MoveTo because the node to move to is chosen from the state
            // after the tag text is gone.
            Node node = this.RemoveTagText(current);

            documentBuilder.MoveTo(node);
            documentBuilder.Ca(current.GetRun().h(), true);

            Usa.FieldDefinition definition = Usa.CreateFieldDefinition(current);
            Field field = documentBuilder.InsertField(definition.GetCode(), definition.GetResult());

            // Each Tsa pairs the new field's start with the original tag text.
            list.Add(new Tsa(field.Start, current.GetText()));
        }

        return list;
    }

    private IEnumerable<bga> CreateMergeFields()
    {
        List<bga> list = new List<bga>();

        foreach (Usa.TagMatch current in this.tags)
        {
            Usa.FieldDefinition definition = Usa.CreateFieldDefinition(current);
            bga item = FieldMergeField.m(definition.GetCode(), this.document.MailMerge);
            list.Add(item);
        }

        return list;
    }

    private IEnumerable<MustacheTag> CreateMustacheTags()
    {
        List<MustacheTag> list = new List<MustacheTag>();

        foreach (Usa.TagMatch current in this.tags)
        {
            Usa.FieldDefinition definition = Usa.CreateFieldDefinition(current);
            bga item = FieldMergeField.m(definition.GetCode(), this.document.MailMerge);
            // The run and current offset locate the tag text, which this path leaves in the
            // document.
            list.Add(new MustacheTag(current.GetRun(), current.GetCurrentOffset(), current.GetText(), item));
        }

        return list;
    }

    private static Usa.FieldDefinition CreateFieldDefinition(Usa.TagMatch tag)
    {
        string text = tag.GetName().Trim();
        string text2 = tag.GetFormat().Trim();

        // When VO.d accepts the format it is wrapped in a format string; otherwise it stays as is.
        if (VO.d(text2))
        {
            text2 = string.Format(iEb.i(-613070378), text2);
        }

        string fieldName = text;
        if (text.StartsWith(iEb.i(-613172747), StringComparison.Ordinal))
        {
            // Names starting with either prefix lose their first eight characters, and the trimmed
            // rest is placed into that prefix's format string.
            fieldName = string.Format(iEb.i(-613172766), text.Substring(8).Trim());
        }
        else
        {
            if (text.StartsWith(iEb.i(-613172791), StringComparison.Ordinal))
            {
                fieldName = string.Format(iEb.i(-613172794), text.Substring(8).Trim());
            }
        }

        return new Usa.FieldDefinition(string.Format(iEb.i(-613172949), fieldName, text2), string.Format(iEb.i(-613172971), fieldName));
    }

    private Node RemoveTagText(Usa.TagMatch tag)
    {
        Run firstRun = tag.GetRun();
        int remaining = tag.GetLength();
        int offset = tag.GetCurrentOffset();
        // splitOffset keeps the offset only when the value from
        // yqnu5w7h4u738xd5mgd378cvp6bv5ld41RIE() minus offset exceeds the tag length, so text
        // would remain after the tag; otherwise it is -1.
        int splitOffset = (firstRun.yqnu5w7h4u738xd5mgd378cvp6bv5ld41RIE() - offset > remaining) ? offset : -1;
        Run run = firstRun;

        while (remaining > 0)
        {
            int available = run.yqnu5w7h4u738xd5mgd378cvp6bv5ld41RIE() - offset;
            // Example: a 12-character tag at offset 4 where 10 is available removes 6 here, leaves
            // 6, and continues at offset 0 in the next run.
            int removed = System.Math.Min(available, remaining);
            run.Text = run.Text.Remove(offset, removed);
            remaining -= removed;
            offset = 0;
            Node node = run;

            do
            {
                node = node.NextPreOrder(this.document);

                if (node != null && node.NodeType == NodeType.Paragraph)
                {
                    // Each paragraph passed on the way to the next run counts as one character of
                    // the tag.
                    remaining--;
                }
            }
            while (node != null && node.NodeType != NodeType.Run);

            // Emptied runs after the first are removed; the first run stays even when empty, since
            // it is the anchor returned below.
            if (run != firstRun && run.Text.Length == 0)
            {
                run.Remove();
            }

            run = (Run)node;
        }

        if (splitOffset != -1)
        {
            firstRun.g(splitOffset);
            return firstRun;
        }

        // Otherwise the field goes at firstRun when the tag started at offset 0, else at the node
        // after it, or at its paragraph when it has no next sibling.
        if (tag.GetOffset() == 0)
        {
            return firstRun;
        }

        if (firstRun.NextSibling == null)
        {
            return firstRun.ParentParagraph;
        }

        return firstRun.NextSibling;
    }
}
