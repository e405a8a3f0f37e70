/*
 * Renders a list of change records either as plain text with bracket markers or as an Aspose.Html
 * document with one numbered div per record. Both paths first re-mark single-whitespace insertions
 * and deletions as unchanged when the detail level is Middle, and SetKind changes the records
 * themselves. The text path expands Modified records through their children. Depending on the
 * license flags, it may also cut the caller's list to four records and append a stamp record
 * before writing. A summary is appended only when GenerateSummaryPage is set and the trial or
 * expired flag is true.
 */
using System;
using Aspose.Html;
using GalnoRas.Comparison.Options;

internal static class ChangeReportBuilder2
{
    internal static string RenderText(System.Collections.Generic.List<IChangeInfo> changeInfolist, CompareOptions options)
    {
        
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Body text is skipped only when GenerateSummaryPage and ShowOnlySummaryPage are both set;
        // any other combination writes it.
        if (!options.GenerateSummaryPage || !options.ShowOnlySummaryPage)
        {
            // Slots 0 and 1 wrap deleted text and slots 2 and 3 wrap inserted text;
            // GetExceptionTagsConstainer overwrites them in place from the options.
            string[] opTags = { "[", "]", "(", ")" };
            GetExceptionTagsConstainer(options, opTags);
            // This call can remove entries from the caller's list and append a stamp record, so
            // the loop below and the summary both see the changed list.
            ApplyChangesInformationForSpecialXMLSymbols(changeInfolist);

            foreach (IChangeInfo changeInfo in changeInfolist)
            {
                if ((changeInfo == null) || (changeInfo.Kind == ChangeType.None))
                {
                    continue;
                }

                // Under Middle detail, an inserted or deleted run that is a single whitespace is
                // written as plain text. The kind is changed on the record itself, so any later
                // pass over the same list sees NotModified.
                if ((ValueHelpers2.IsSingleWhitespace(changeInfo.Author)) && (changeInfo.Kind == ChangeType.Deleted || changeInfo.Kind == ChangeType.Inserted) && options.DetalisationLevel == DetalisationLevel.Middle)
                {
                    changeInfo.SetKind(ChangeType.NotModified);
                }

                AppendTextToException(changeInfo, options, sb, opTags);
                // AppendTextToException writes nothing for a Modified record, so its text comes
                // only from its children, written in order under the same rules; the cast requires
                // every Modified record to implement IChildNode.
                if (changeInfo.Kind == ChangeType.Modified)
                {
                    foreach (IChangeInfo child in ((IChildNode)changeInfo).Children)
                    {
                        AppendTextToException(child, options, sb, opTags);
                    }
                }
            }
        }

        if (options.GenerateSummaryPage)
        {
            // The summary needs both the option and one of the two license flags; otherwise only
            // the body text is returned.
            if (GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired)
            {
                LoggerHub.LogTrace("Adding summary page.");

                SummaryWriter summaryWriter = new SummaryWriter();
                summaryWriter.AppendSummary(changeInfolist, sb, options);

                LoggerHub.LogTrace("Summary page was added.");
            }
        }

        return sb.ToString();
    }
    /// <summary>
    /// NotModified text is written bare, Deleted text is wrapped in opTags[0] and opTags[1] when
    /// ShowDeletedContent is set, and Inserted text is wrapped in opTags[2] and opTags[3] when
    /// ShowInsertedContent is set. Any other kind, or hidden content, adds nothing. For example,
    /// deleted "abc" with the default tags gives "[abc]".
    /// </summary>
    private static void AppendTextToException(IChangeInfo changeInfo, CompareOptions options, System.Text.StringBuilder sb, string[] opTags)
    {
        if (changeInfo.Kind == ChangeType.NotModified)
        {
            sb.Append(changeInfo.Author);
        }

        if (changeInfo.Kind == ChangeType.Deleted && options.ShowDeletedContent)
        {
            sb.Append(opTags[0]);
            sb.Append(changeInfo.Author);
            sb.Append(opTags[1]);
            // The log preview holds at most the first 30 characters; shorter text is logged whole.
            LoggerHub.LogTrace(changeInfo.GetType().Name + " (" + changeInfo.Author.Substring(0, changeInfo.Author.Length >= 30 ? 30 : changeInfo.Author.Length) + ") marked as " + changeInfo.Kind.ToString() + ".");
        }

        if (changeInfo.Kind == ChangeType.Inserted && options.ShowInsertedContent)
        {
            sb.Append(opTags[2]);
            sb.Append(changeInfo.Author);
            sb.Append(opTags[3]);
            LoggerHub.LogTrace(changeInfo.GetType().Name + " (" + changeInfo.Author.Substring(0, changeInfo.Author.Length >= 30 ? 30 : changeInfo.Author.Length) + ") marked as " + changeInfo.Kind.ToString() + ".");
        }
    }

    /// <summary>
    /// Only a non-empty separator replaces a default, so an empty StartStringSeparator keeps "["
    /// for deletions.
    /// </summary>
    private static void GetExceptionTagsConstainer(CompareOptions options, string[] opTags)
    {
        if (options.DeletedItemStyle.StartStringSeparator != "")
        {
            opTags[0] = options.DeletedItemStyle.StartStringSeparator;
        }
        if (options.DeletedItemStyle.EndStringSeparator != "")
        {
            opTags[1] = options.DeletedItemStyle.EndStringSeparator;
        }
        if (options.InsertedItemStyle.StartStringSeparator != "")
        {
            opTags[2] = options.InsertedItemStyle.StartStringSeparator;
        }
        if (options.InsertedItemStyle.EndStringSeparator != "")
        {
            opTags[3] = options.InsertedItemStyle.EndStringSeparator;
        }
    }

    /// <summary>
    /// Starts from a new HTMLDocument and empties its root element. It then adds either a bare
    /// body, or a head plus a body with one block per non-null record, and may finally append a
    /// summary.
    /// </summary>
    internal static Aspose.Html.HTMLDocument RenderHtml(System.Collections.Generic.List<IChangeInfo> changeInfolist, CompareOptions opts)
    {
        var doc = new Aspose.Html.HTMLDocument();
        TypeKeyProbe.Verify(doc, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
        // The count is read once because each pass removes the current first child, which shrinks
        // the collection until the root element is empty.
        int bodyChildrenCount = doc.Children[0].Children.Length;
        for (int i = 0; i < bodyChildrenCount; i++)
        {
            doc.Children[0].RemoveChild(doc.Children[0].Children[0]);
        }
        // In summary-only mode the body stays empty and no records are rendered.
        if (opts.GenerateSummaryPage && opts.ShowOnlySummaryPage)
        {
            HTMLElement summaryBody = doc.CreateElement("body") as HTMLElement;
            AddChild(doc, summaryBody);
        }
        else
        {
            AddChild(doc, doc.CreateElement("head") as HTMLElement);
            HTMLElement body = doc.CreateElement("body") as HTMLElement;
            AddChild(doc, body);
            // The index grows only for non-null records, so the list [a, null, b] is numbered 1
            // and 2.
            int count = 0;

            for (int i = 0; i < changeInfolist.Count; i++)
            {
                var element = changeInfolist[i];
                if (element == null)
                {
                    continue;
                }
                AddParaToHTMLDocument(body, element, opts, ++count);
            }
        }

        if (opts.GenerateSummaryPage)
        {
            if (GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired)
            {
                SummaryWriter summaryWriter = new SummaryWriter();
                summaryWriter.AppendSummaryToHtml(changeInfolist, doc, opts);
            }
        }
        return doc;
    }
    /// <summary>
    /// Applies the same whitespace re-marking as the text path, then sends plain kinds to one
    /// renderer and Modified records to the other; a record of kind None produces no element.
    /// </summary>
    private static void AddParaToHTMLDocument(HTMLElement body, IChangeInfo para, CompareOptions opts, int index)
    {
        if ((ValueHelpers2.IsSingleWhitespace(para.Author)) && (para.Kind == ChangeType.Deleted || para.Kind == ChangeType.Inserted) && opts.DetalisationLevel == DetalisationLevel.Middle)
        {
            para.SetKind(ChangeType.NotModified);
        }

        if (para.Kind == ChangeType.Deleted || para.Kind == ChangeType.Inserted || para.Kind == ChangeType.NotModified)
        {
            AddDeletedInsertedNotModifiedParaToHTMLDocument(body, para, opts, index);
        }
        if (para.Kind == ChangeType.Modified)
        {
            AddStyleModifiedParaToHTMLDocument(body, (IChildNode)para, opts, index);
        }
    }
    /// <summary>
    /// Each record becomes a div holding one span. The text is the index followed by " - " for
    /// deleted, " + " for inserted or a space for unchanged, with CRLF pairs removed. If deleted or
    /// inserted content is hidden, the span stays empty but is still appended.
    /// </summary>
    private static void AddDeletedInsertedNotModifiedParaToHTMLDocument(HTMLElement body, IChangeInfo para, CompareOptions opts, int index)
    {
        // body.ParentNode.ParentNode reaches the document only because AddChild put body under the
        // root element.
        HTMLElement cp = ((HTMLDocument)body.ParentNode.ParentNode).CreateElement("div") as HTMLElement;
        HTMLElement lineSpan = ((HTMLDocument)body.ParentNode.ParentNode).CreateElement("span") as HTMLElement;
        if (para.Kind == ChangeType.NotModified)
        {
            lineSpan.TextContent = index.ToString() + " " + para.Author.Replace("\r\n", "");
        }
        if (para.Kind == ChangeType.Deleted && opts.ShowDeletedContent)
        {
            // The background is the colour name in lower case, for example "Red" becomes "red";
            // white-space:pre keeps runs of spaces visible.
            lineSpan.Style.CSSText = "white-space:pre; background-color: " + opts.DeletedItemStyle.FontColor.Name.ToLower();
            lineSpan.TextContent = index.ToString() + " - " + para.Author.Replace("\r\n", "");
            LoggerHub.LogTrace(para.GetType().Name + " (" + para.Author.Substring(0, para.Author.Length >= 30 ? 30 : para.Author.Length) + ") marked as " + para.Kind.ToString() + ".");
        }
        if (para.Kind == ChangeType.Inserted && opts.ShowInsertedContent)
        {
            // Inserted text also gets white lettering on top of the inserted colour.
            lineSpan.Style.CSSText = "white-space:pre; background-color: " + opts.InsertedItemStyle.FontColor.Name.ToLower() + ";color:white";
            lineSpan.TextContent = index.ToString() + " + " + para.Author.Replace("\r\n", "");
            LoggerHub.LogTrace(para.GetType().Name + " (" + para.Author.Substring(0, para.Author.Length >= 30 ? 30 : para.Author.Length) + ") marked as " + para.Kind.ToString() + ".");
        }
        AddChild(cp, lineSpan);
        AddChild(body, cp);
    }
    /// <summary>
    /// A Modified record becomes one div: a leading span with the index, then one span per child
    /// whose kind is not None. A child's text is always written, and the colour is added only when
    /// that kind of content is shown.
    /// </summary>
    private static void AddStyleModifiedParaToHTMLDocument(HTMLElement body, IChildNode para, CompareOptions opts, int index)
    {
        HTMLElement div = ((HTMLDocument)body.ParentNode.ParentNode).CreateElement("div") as HTMLElement;
        HTMLElement lineSpan = ((HTMLDocument)body.ParentNode.ParentNode).CreateElement("span") as HTMLElement;
        lineSpan.TextContent = index.ToString() + " ";
        AddChild(div, lineSpan);
        foreach (IChangeInfo line in para.Children)
        {
            if (line.Kind == ChangeType.None)
            {
                continue;
            }

            HTMLElement innerSpan = ((HTMLDocument)body.ParentNode.ParentNode).CreateElement("span") as HTMLElement;
            if (line.Kind == ChangeType.Deleted)
            {
                if (opts.ShowDeletedContent)
                {
                    innerSpan.Style.CSSText = "white-space:pre; background-color: " + opts.DeletedItemStyle.FontColor.Name.ToLower();
                    LoggerHub.LogTrace(line.GetType().Name + " (" + line.Author.Substring(0, line.Author.Length >= 30 ? 30 : line.Author.Length) + ") marked as " + line.Kind.ToString() + ".");
                }
            }
            if (line.Kind == ChangeType.Inserted)
            {
                if (opts.ShowInsertedContent)
                {
                    innerSpan.Style.CSSText = "white-space:pre; background-color: " + opts.InsertedItemStyle.FontColor.Name.ToLower() + ";color:white";
                    LoggerHub.LogTrace(line.GetType().Name + " (" + line.Author.Substring(0, line.Author.Length >= 30 ? 30 : line.Author.Length) + ") marked as " + line.Kind.ToString() + ".");
                }
            }
            innerSpan.TextContent = line.Author.Replace("\r\n", "");
            AddChild(div, innerSpan);
        }
        AddChild(body, div);
    }

    /// <summary>
    /// For a document the element goes under the root element at Children[0]; otherwise it is
    /// appended directly to the given element.
    /// </summary>
    private static void AddChild(object childRoot, HTMLElement fragment)
    {
        if (childRoot is HTMLDocument)
        {
            ((HTMLDocument)childRoot).Children[0].AppendChild(fragment);
        }
        else
        {
            ((HTMLElement)childRoot).AppendChild(fragment);
        }
    }

    /// <summary>
    /// When the trial or expired flag is set the list is left as it is; otherwise it is cut and
    /// then stamped, in that order, so the stamp always ends up as the fifth entry or later.
    /// </summary>
    private static void ApplyChangesInformationForSpecialXMLSymbols(System.Collections.Generic.List<IChangeInfo> infoList)
    {
        if (GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired)
        {
            return;
        }

        trimDocElements(infoList);
        addWatermark(infoList);
    }

    /// <summary>
    /// Keeps the first four records; with 7 records, RemoveRange(4, 3) drops entries 4 to 6.
    /// </summary>
    private static void trimDocElements(System.Collections.Generic.List<IChangeInfo> infoList)
    {
        if (infoList.Count > 4)
        {
            infoList.RemoveRange(4, infoList.Count - 4);
        }
    }

    /// <summary>
    /// Appends a NotModified record whose text is two CRLF pairs followed by the stamp message, so
    /// in text output the stamp appears after a blank line.
    /// </summary>
    private static void addWatermark(System.Collections.Generic.List<IChangeInfo> infoList)
    {
        EmptyStringSource provider = new EmptyStringSource();

        IChangeInfo empty = provider.Container;
        empty.SetKind(ChangeType.NotModified);
        empty.SetText("\r\n\r\n" + new KeyProvider3().GetStampMessage());
        infoList.Add(empty);
    }
}
