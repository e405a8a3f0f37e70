using System;
/// <summary>
/// Finds mustache tags in word document.
/// </summary>
internal sealed partial class MergeFieldConverter
    {
    /// <summary>
    /// Regex for mustache tag.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex
            TagRegex = new System.Text.RegularExpressions.Regex(@"\{[{]([^{}]+)[}]\}");

    /// <summary>
    /// Regex for the content of mustache tag.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex TagContentRegex =
            new System.Text.RegularExpressions.Regex(@"\[(.+?)\]\s*(.+)");

    /// <summary>
    /// Document to search mustache tags in.
    /// </summary>
    private readonly ZenbeMex.Document document;

    /// <summary>
    /// Found tags.
    /// </summary>
    private readonly System.Collections.Generic.List<TagMatch> tags =
            new System.Collections.Generic.List<TagMatch>();

    /// <summary>
    /// Initializes a new instance of the <see cref="MergeFieldConverter"/> class.
    /// </summary>
    /// <param name="document">Document to searching.</param>
    private MergeFieldConverter(ZenbeMex.Document document)
        => this.document = document;

    /// <summary>
    /// Finds TOC mustache tags.
    /// </summary>
    /// <param name="document">Document to search in.</param>
    /// <returns><see cref="FieldStartEntry"/> objects.</returns>
    internal static System.Collections.Generic.IList<FieldStartEntry> InsertMergeFields(
        ZenbeMex.Document document)
    {
        // Each call builds a fresh converter, so the tag list never carries matches over from an
        // earlier search.
        var converter = new MergeFieldConverter(document);
        return converter.ConvertTags();
    }

    /// <summary>
    /// Finds SEQ mustache tags.
    /// </summary>
    /// <param name="document">Document to search in.</param>
    /// <returns>
    /// <see cref="ZenbeMex.Fields.FieldMergeField"/> objects.</returns>
    internal static System.Collections.Generic.IEnumerable<MergeFieldInfo> GetMergeFields(ZenbeMex.Document document)
    {
            var converter = new MergeFieldConverter(document);
            return converter.CollectMergeFields();
    }

    /// <summary>
    /// Finds mustache tags in an word document <paramref name="document"/>.
    /// </summary>
    /// <param name="document"><see cref="ZenbeMex.Document"/> instance.</param>
    /// <returns>List of <see cref="ZenbeMex.MailMerging.MustacheTag"/> objects.</returns>
    internal static System.Collections.Generic.List<ZenbeMex.MailMerging.MustacheTag> 
        GetMustacheTags(ZenbeMex.Document document)
    {
        var converter = new MergeFieldConverter(document);
        return converter.CollectMustacheTags();
    }

    /// <summary>
    /// Finds mustache tags for the TOC.
    /// Replaces that tags with fields including cache.
    /// </summary>
    /// <returns><see cref="FieldStartEntry"/> objects.</returns>
    private System.Collections.Generic.IList<FieldStartEntry> ConvertTags()
    {
        // The tags must be collected first; every later step walks the list that FindTags fills.
        this.FindTags();
        return this.InsertFieldsAtTags();
    }

    /// <summary>
    /// Searches mustache tags of type "SEQ".
    /// </summary>
    /// <returns>
    /// <see cref="ZenbeMex.Fields.FieldMergeField"/> objects.
    /// </returns>
    private System.Collections.Generic.List<MergeFieldInfo> CollectMergeFields()
    {
        this.FindTags();
        return this.CreateMergeFields();
    }

    private System.Collections.Generic.List<ZenbeMex.MailMerging.MustacheTag>
        CollectMustacheTags()
    {
        this.FindTags();
        return this.CreateMustacheTags();
    }
    
    /// <summary>
    /// Searches mustache tags in an document.
    /// Replaces this tags with spaces.
    /// </summary>
    private void FindTags()
    {
        // The callback records each match and returns Skip, so the empty replacement string is
        // never written and the document text is left as it was.
        var options = new ZenbeMex.Replacing.FindReplaceOptions(
            new TagReplacingCallback(this.tags));
        this.document.Range.Replace(TagRegex, string.Empty, options);
    }

    /// <summary>
    /// Inserts fields before the latest space of the mustache tag.
    /// </summary>
    /// <returns><see cref="FieldStartEntry"/> objects.</returns>
    private System.Collections.Generic.IList<FieldStartEntry> InsertFieldsAtTags()
    {
        var builder = new ZenbeMex.DocumentBuilder(this.document);
        var entries = new System.Collections.Generic.List<FieldStartEntry>();
        FieldSpec spec;
        ZenbeMex.Node node;
        ZenbeMex.Fields.Field field;
        // Tags are handled in match order, and each pass edits runs with the offsets that were
        // recorded during the search.
        foreach (var tag in this.tags) {
            node = this.RemoveTagText(tag);
            builder.MoveTo(node);
            // The field takes the formatting of the run that held the tag, so the inserted result
            // looks like the text around it.
            builder.SetRunFormatting(tag.GetRun().GetRunFormatting(), true);
            spec = BuildFieldSpec(tag);
            field = builder.InsertField(spec.GetCode(), spec.GetResult());
            entries.Add(new FieldStartEntry(field.Start, tag.GetText()));
        }

        return entries;
    }

    /// <summary>
    /// Creates <see cref="ZenbeMex.Fields.FieldMergeField"/> for every
    /// found mustache tag.
    /// </summary>
    /// <returns><see cref="System.Collections.Generic.List"/>
    /// of <see cref="ZenbeMex.Fields.FieldMergeField"/> objects. </returns>
    private System.Collections.Generic.List<MergeFieldInfo> CreateMergeFields()
    {
        var fields = new System.Collections.Generic.List<MergeFieldInfo>();
        foreach (var tag in this.tags) {
            // The field code is built the same way as for inserted fields, but this only creates
            // merge-field info and leaves the document unchanged.
            var field = ZenbeMex.Fields.FieldMergeField.CreateInfo(BuildFieldSpec(tag).GetCode(),
                this.document.MailMerge);
            fields.Add(field);
        }

        return fields;
    }

    /// <summary>
    /// Creates <see cref="ZenbeMex.MailMerging.MustacheTag"/> for every
    /// found mustache tag.
    /// </summary>
    /// <returns>
    /// <see cref="ZenbeMex.MailMerging.MustacheTag"/> objects.
    /// </returns>
    private System.Collections.Generic.List<ZenbeMex.MailMerging.MustacheTag>
        CreateMustacheTags()
    {
        var result = new System.Collections.Generic.List<ZenbeMex.MailMerging.MustacheTag>();
        foreach (var tag in this.tags)
        {
            // Each tag keeps its run, start offset and text next to the field info, so the caller
            // can find where it came from.
            var field = ZenbeMex.Fields.FieldMergeField.CreateInfo(BuildFieldSpec(tag).GetCode(),
                    this.document.MailMerge);
            result.Add(new ZenbeMex.MailMerging.MustacheTag(tag.GetRun(),tag.GetStartIndex(),tag.GetText(),field));
        }

        return result;
    }    
    
    /// <summary>
    /// Generates the string for the structure field.
    /// </summary>
    /// <param name="tag">Tag content.</param>
    /// <returns>Tag string.</returns>
    private static FieldSpec BuildFieldSpec(TagMatch tag)
    {
        // The name and content are trimmed here. A tag with no bracketed part leaves both empty,
        // because the content match fails.
        var name = tag.GetName().Trim();
        var switches = tag.GetContent().Trim();

        // Switches has the minimum requirements (starts with '\\').
        if (StringHelper.IsValid(switches))
        {
            // Correct switch.
            switches = string.Format(" \\{0}", switches);
        }

        // Names with neither prefix go into the code unchanged after "TOC ".
        var code = name;
        // The prefix is five characters long, so Substring(5) keeps the rest of the name.
        if (name.StartsWith("TOC1-", System.StringComparison.Ordinal))
        {
            // User switch.
            code = string.Format(" \\u \\t \"{0},2,\"", name.Substring(5).Trim());
        }
        else if (name.StartsWith("TOC2-", System.StringComparison.Ordinal))
        {
            // Path switch.
            code = string.Format("  \\p \"../{0},\"", name.Substring(5).Trim());
        }

        // Tag (TOC 1 \u \t "Heading 1,2,desktop,2,index,1,web,2"). 
        return new FieldSpec(string.Format("TOC {0}{1}", code, switches),
            string.Format("TOC {0}", code));
    }

    /// <summary>
    /// Deletes every space of the mustache tag. Returns a node where we can
    /// insert a field.
    /// </summary>
    /// <returns>Composite node where we can insert a field.</returns>
    private ZenbeMex.Node RemoveTagText(TagMatch tag)
    {
        var run = tag.GetRun();

        ZenbeMex.Run current;
        // The count holds tag characters plus one for each paragraph break the tag spans, because
        // breaks are counted down below.
        var remaining = tag.GetLength();
        ZenbeMex.Node node;
        var start = tag.GetStartIndex();
        // A split is needed only when text of the first run is left after the tag; -1 marks a tag
        // that reaches the end of the run or goes past it.
        var splitIndex = run.GetLength() - start > remaining ? start : -1;

        // The first pass starts at the tag offset and every later run starts at 0. Deleting
        // continues across runs until the whole tag length is used up.
        for (current = run; 0 < remaining;)
        {
            // For example, a run of length 10 with start 7 and remaining 5 loses 3 characters
            // here, and the next run loses the other 2.
            var count = System.Math.Min(current.GetLength() - start, remaining);
            current.Text = current.Text.Remove(start, count);
            remaining -= count;
            start = 0;
            node = current;

            // Moves ahead to the next run in document order. Each paragraph passed on the way uses
            // up one unit of the remaining count.
            do
            {
                node = node.NextPreOrder(this.document);
                if (node != null && node.NodeType ==
                    ZenbeMex.NodeType.Paragraph) {
                    remaining--;
                }
            } while (node != null && node.NodeType != ZenbeMex.NodeType.Run);

            // Runs that are emptied after the first one are removed. The first run is kept because
            // it is the anchor for inserting the field.
            if (current != run && current.Text.Length == 0) {
                current.Remove();
            }

            // If no run follows, node is null here. The loop must then end with remaining at zero,
            // or the next pass dereferences null.
            current = (ZenbeMex.Run)node;
        }

        if (splitIndex != -1) {
            // Splitting at the old tag start leaves the field insertion point between the text
            // before the tag and the text after it.
            run.SplitAt(splitIndex);
            return run;
        }

        // User tag "RunStartIdx" is equals to copying length:
        // isn't required to delete spaces.
        if (tag.GetRunStartIndex() == 0)
        {
            return run;
        }

        // If the run has no following sibling, the field goes into the paragraph.
        return run.NextSibling == null ? 
            run.ParentParagraph : run.NextSibling;
    }

    /// <summary>
    /// Internal class to hold TOC mustache tag information.
    /// </summary>
    private sealed partial class FieldSpec {

        private readonly string code;
        private readonly string result;

        internal FieldSpec(string code, string result) {
            this.code = code;
            this.result = result;
        }
    }

    /// <summary>
    /// Finds mustache tags of type "TOC".
    /// </summary>
    private sealed class TagReplacingCallback : ZenbeMex.Replacing.IReplacingCallback
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Collections.Generic.IList<TagMatch> found;

        internal TagReplacingCallback(System.Collections.Generic.IList<TagMatch> found) {this.found = found;}

        /// <summary>
        /// Searches the mustache tag.
        /// </summary>
        /// <param name="args">Replacing arguments.</param>
        /// <returns>Replace action.</returns>
        public ZenbeMex.Replacing.ReplaceAction Replacing(
            ZenbeMex.Replacing.ReplacingArgs args)
        {
            // Group 1 of the outer match holds the text between the double braces.
            var match = TagContentRegex.Match(args.Match.Groups[1].Value.Trim());
            var name = match.Groups[1].Value.Trim().Trim('\"');
            var content = match.Groups[2].Value;

            // The run, offset and length are recorded at match time. RemoveTagText relies on them
            // still being valid when it runs later.
            var tag = new TagMatch(args.Match.Value, 
                (ZenbeMex.Run)args.MatchNode, args.MatchOffset, args.Match.Length,
                name, content);

            this.found.Add(tag);

            return ZenbeMex.Replacing.ReplaceAction.Skip;
        }
    }

    /// <summary>
    /// Holds information about found mustache tag.
    /// </summary>
    private sealed partial class TagMatch
    {
        // Mustache tag string.
        // Like "{{share}}"
        private readonly string text;
        // Parent run.
        private readonly ZenbeMex.Run run;
        // Start index of the mustache tag in parent run.
        private readonly int startIndex;
        // Count of charasters in the mustache tag.
        private readonly int length;
        // Tag name.
        // Like "share"
        private readonly string name;
        // Tag content.
        // Like "[IDX] fields "
        private readonly string content;
        // Length of parent run in characters.
        private readonly int runLength;

        internal TagMatch(string text, ZenbeMex.Run run, int startIndex, int length, string name,
            string content)
        {
            this.text = text;
            this.run = run;
            // The run length is captured now, before any later edit shortens the run.
            this.runLength = run.Text.Length;
            this.startIndex = startIndex;
            this.length = length;
            this.name = name;
            this.content = content;
        }
    }
}
