/*
 * Loads a markup text stream into an HTML document model and records whether it was HTML, MHTML
 * or, by default, Markdown. Redaction walks that node tree and replaces regex matches in leaf text
 * and element attributes. Save writes the model back as Markdown or MHTML depending on the
 * recorded format. Rasterizing, document info and previews use a ZenbeMex.Document built lazily
 * from that saved output and cached in wordDocument, which ReplaceText clears. Load must run first
 * because it sets htmlDocument and loadFormat.
 */
using System; 
using System.IO; 
using System.Text.RegularExpressions; 
using Aspose.Html; 
using Aspose.Html.Collections; 
using Aspose.Html.Dom; 
using Aspose.Html.Dom.Traversal; 
using Aspose.Html.Saving; 
using GalnoRas.Redaction; 
using GalnoRas.Redaction.Integration; 
using GalnoRas.Redaction.Options; 
using GalnoRas.Redaction.Redactions; 
using Document = ZenbeMex.Document; 
using FileFormatUtil = ZenbeMex.FileFormatUtil; 
using LoadFormat = ZenbeMex.LoadFormat; 

///<summary>Markdown document processing routines.</summary> 
internal sealed class MarkupDocumentFormat : DocumentFormatInstance, ITextualFormatInstance, IRasterizableDocument, IPreviewable, INodeFilter  
{ 
    /// <summary>
    /// These values match the DOM NodeFilter codes: 1 accepts a node, and 3 skips the node while
    /// still allowing its children.
    /// </summary>
    private const short FilterAccept = 1; 
    private const short FilterSkip = 3; 

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
    private LoadFormat loadFormat; 
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
    private HTMLDocument htmlDocument; 
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
    private Document wordDocument; 
     
    /// <summary> 
    /// Open and check the document before processing 
    /// </summary> 
    /// <param name="stream"></param> 
    public override void Load(Stream stream)  
    { 
        base.Load(stream); 
     
        // The length is captured up front and reported for metering once loading succeeds.
        long accessedBytes = stream.Length; 
     
        wordDocument = null; 
     
        // The rewind and detection stay inside this block because disposing the reader also
        // disposes the stream.
        using (StreamReader reader = new StreamReader(stream)) 
        { 
            string text = reader.ReadToEnd(); 
            htmlDocument = HtmlLoader.LoadDocument(text, ".");     // set dot as base URL to prevent external resources loading 
     
            // ReadToEnd left the stream at its end, so it is rewound for format detection.
            stream.Seek(0, SeekOrigin.Begin); 
            this.loadFormat = FileFormatUtil.DetectFileFormat(stream).LoadFormat; 
     
            // Every other detected format, including plain text, is treated as Markdown; this
            // value later chooses the save format and the reported file type.
            if ((loadFormat != LoadFormat.Html) && (loadFormat != LoadFormat.Mhtml)) 
            { 
                loadFormat = LoadFormat.Markdown;  // set common Markdown as default inside Words 
            } 
        } 
     
        this.SetAccessGranted(true); 
     
        GalnoRas.Redaction.Metered.ReportProcessedBytes(accessedBytes);     // add Stream read length 
        this.ReportMeteredUsage(accessedBytes); 
    } 
     
    /// <summary> 
    /// Remove text in the document that matched regular expressions 
    /// </summary> 
    /// <param name="regex">regular expression</param> 
    /// <param name="replacementOptions"></param> 
    /// <returns>redaction result</returns> 
    public RedactionResult ReplaceText(Regex regex, ReplacementOptions replacementOptions) 
    { 
        Regex regexret = regex; 
     
        // Collects the redaction outcomes that are turned into the result at the end.
        RedactionContext counter = new RedactionContext(); 
        try     // to catch Aspose exceptions 
        { 
            Document docx = null; 
            // Clearing the cached Word document makes GetDocDocument rebuild it from the edited
            // HTML.
            this.wordDocument = docx; 
            //iterate through all text fragments using TreeWalker 
            ITreeWalker walker = CreateWalker(htmlDocument); 
            bool replaced = ReplaceInTree(walker, RegexPatternInfo.BuildPattern(regexret, false), replacementOptions.Replacement, counter); 
        } 
        catch (Exception ex) 
        { 
            // Any exception becomes a failed result that holds the exception text; edits already
            // made to htmlDocument stay in place.
            return RedactionResult.Failed(ex.ToString()); 
        } 
     
        return counter.BuildRedactionResult(); 
    } 
     
    /// <summary> 
    /// Filtering nodes to speed up tree walker enumeration 
    /// </summary> 
    /// <param name="node"></param> 
    /// <returns></returns> 
    public short AcceptNode(Node node) 
    { 
        Node checkNode = node; 
     
        // if it script tag, skip node 
        if (checkNode.NodeName.Equals("SCRIPT")) 
        { 
            return FilterSkip; 
        } 
     
        return FilterAccept; 
    } 
     
    /// <summary> 
    /// Returns a TreeWalker 
    /// </summary> 
    /// <param name="node">The top-level node for tree</param> 
    /// <returns>TreeWalker</returns> 
    public ITreeWalker CreateWalker(Node node) 
    { 
        // uint.MaxValue as the whatToShow mask lets every node type through, and this instance
        // acts as the filter.
        return htmlDocument.CreateTreeWalker(node, uint.MaxValue, this); 
    } 
     
    /// <summary> 
    /// Loop for node tree walker, replacing the specified elements 
    /// </summary> 
    /// <param name="walker"></param> 
    /// <param name="sensitiveData"></param> 
    /// <param name="replaceWith"></param> 
    /// <param name="counter"></param> 
    /// <returns></returns> 
    public bool ReplaceInTree(ITreeWalker walker, string sensitiveData, string replaceWith, RedactionContext counter) 
    { 
        // Recursion works as follows. A node with children gets its own attributes redacted, then
        // each child is handled with a fresh walker. A leaf gets its text and attributes redacted.
        // For example, with p title="x" containing text "a", the p's title is handled at this
        // level and "a" is handled as a leaf text node.
        Node curr = walker.CurrentNode; 
        Boolean replaced = false; 
        if (walker.CurrentNode.HasChildNodes()) 
        { 
            ReplaceSensitiveAttribute(curr, sensitiveData, replaceWith, counter, out replaced); 
            for (Node currentNode = walker.CurrentNode.FirstChild; currentNode != null; currentNode = currentNode.NextSibling) 
            { 
                replaced |= ReplaceInTree(CreateWalker(currentNode), sensitiveData, replaceWith, counter); 
            } 
        } 
        else 
        { 
            // A leaf with empty text, such as an empty element, still has its attributes checked
            // below.
            if (!String.IsNullOrEmpty(curr.TextContent)) 
            { 
                curr.TextContent = (ReplaceSensitiveData(curr.TextContent, sensitiveData, replaceWith, counter, out replaced)); 
            } 
            bool attrReplaced; 
            ReplaceSensitiveAttribute(curr, sensitiveData, replaceWith, counter, out attrReplaced); 
            replaced |= attrReplaced; 
        } 
        // The walker's current node is set back to where it started for the caller.
        walker.CurrentNode = curr; 
     
        return replaced; 
    } 
     
     
    private void ReplaceSensitiveAttribute(Node att, string sensitiveData, string replaceWith, RedactionContext counter, out Boolean replaced) 
    { 
        replaced = false; 
        // Nodes that are not elements have no attributes, so the result stays false.
        Element element = att as Element; 
     
        NamedNodeMap attrs; 
        if (element != null) 
        { 
            attrs = element.Attributes; 
        } 
        else 
        { 
            attrs = null; 
        } 
     
        if (attrs != null) 
        { 
            for (int i = 0; i < element.Attributes.Length; i++) 
            { 
                if (element.Attributes[i] != null && !String.IsNullOrEmpty(element.Attributes[i].Value)) 
                { 
                    bool subReplaced; 
                    element.Attributes[i].Value = ReplaceSensitiveData(element.Attributes[i].Value, sensitiveData, replaceWith, counter, out subReplaced); 
                    replaced |= subReplaced; 
                } 
            } 
        } 
    } 
     
    private string ReplaceSensitiveData(string source, string sensitiveData, string replaceWith, RedactionContext counter, out Boolean replaced) 
    { 
        replaced = false; 
        string temp = source; 
        // All matches are found once in the original string.
        Regex reg = new Regex(sensitiveData); 
    	MatchCollection matchCollection = reg.Matches(source); 
     
        // backward enumeration 
        if (matchCollection.Count > 0) 
        { 
            // Matches are applied from last to first so earlier indexes stay valid. Example: "ab
            // ab" with pattern "ab" and replacement "XXX" has matches at 0 and 3. Index 3 gives
            // "ab XXX", then index 0 gives "XXX XXX".
            for (int i = matchCollection.Count - 1; i >= 0; i--) 
            { 
                // If the rules do not allow document text redaction, the match is left unchanged
                // and is not marked as rejected.
                if (counter.GetRules().IsAllowed(LicenseLevel2.DocumentText)) 
                { 
                    RedactionDescription red = new RedactionDescription(RedactionType.Text, RedactionActionType.Replacement, source, new TextReplacement(matchCollection[i].Index, matchCollection[i].Value, replaceWith)); 
                    // Each replacement is offered for acceptance one by one; a rejection flags the
                    // context but the remaining matches are still processed.
                    bool accepted = IsRedactionAccepted(red); 
                    if (accepted) 
                    { 
                        string tempStrRemoveString = temp.Remove(matchCollection[i].Index, matchCollection[i].Length); 
                        replaced = true; 
                        temp = tempStrRemoveString.Insert(matchCollection[i].Index, replaceWith); 
                    } 
                    else 
                    { 
                        counter.SetUserRejected(true); 
                    } 
                } 
            } 
        } 
     
        return temp; 
    } 
     
    /// <summary> 
    /// Save processed document to stream. 
    /// </summary> 
    /// <param name="stream"> 
    /// Document stream. 
    /// </param> 
    public override void Save(Stream stream) 
    { 
        // The byte count written by the save is reported for metering.
        GalnoRas.Redaction.Metered.ReportProcessedBytes(SaveHtmlDocument(stream)); 
    } 
    private long SaveHtmlDocument(Stream stream) 
    { 
        // Markdown input is saved as Markdown; HTML and MHTML input are both saved as MHTML.
        HTMLSaveFormat saveFormat = 
                loadFormat == LoadFormat.Markdown 
                ? HTMLSaveFormat.Markdown 
                : HTMLSaveFormat.MHTML; 
     
        long byteCount = MdSaveHelper.SaveDocumentToStream(htmlDocument, saveFormat, stream); 
     
        return byteCount; 
    } 
     
     
    public void Rasterize(Stream output) 
    { 
        this.Rasterize(output, new RasterizationOptions()); 
    } 
     
    public void Rasterize(Stream output, RasterizationOptions options) 
    { 
        // Rasterizing works on the Word document built from the current HTML, not on the HTML
        // model itself.
        WordDocumentFormat.WriteRasterized(GetDocDocument(), output, options); 
    } 
     
    /// <summary> 
    /// Check stream input 
    /// </summary> 
    /// <param name="stream">stream</param> 
    /// <returns></returns> 
    public override bool PerformBinaryCheck(Stream stream) 
    { 
        LoadFormat dataFormat = DataFormat(stream); 
        // Only HTML or Markdown passes; MHTML detected here fails the check.
        return dataFormat == LoadFormat.Html || dataFormat == LoadFormat.Markdown; 
    } 
     
    private LoadFormat DataFormat(Stream stream) 
    { 
        LoadFormat detectedFormat; 
        // Rewinds before and after detection so detection and the checks below start from the
        // beginning; the caller gets the stream rewound at the end.
        stream.Seek(0, SeekOrigin.Begin); 
        detectedFormat = FileFormatUtil.DetectFileFormat(stream).LoadFormat; 
        stream.Seek(0, SeekOrigin.Begin); 
     
        // Plain text detection is checked again. If the stream cannot be loaded as an image, any
        // line containing "##" or a link such as "[docs](a.md)" turns the result into Markdown.
        if (detectedFormat == LoadFormat.Text)   // apparent false position with Word markdown 
        {                                        // because of common text 
            if (!SelneNo.Image.CanLoad(stream)) 
            { 
                stream.Seek(0, SeekOrigin.Begin); 
                // The reader is not disposed, which keeps the stream open for the rewind below.
                StreamReader reader = new StreamReader(stream); 
                while (!reader.EndOfStream) 
                { 
                    if (Regex.IsMatch(reader.ReadLine(), @"(##)|(\[[^\]]+\]\(.+\))")) // just recognize any markdown 
                    { 
                        detectedFormat = LoadFormat.Markdown;  // can be postprocessed, non-critical part 
                    } 
                } 
            } 
        } 
     
        // The caller always gets the stream back at position 0.
        stream.Seek(0, SeekOrigin.Begin); 
        return detectedFormat; 
    } 
     
    private Document GetDocDocument() 
    { 
        // Built once from the saved markup and cached until ReplaceText clears it.
        if (this.wordDocument == null) 
        { 
            MemoryStream temp = new MemoryStream(); 
            SaveHtmlDocument(temp); 
            temp.Seek(0, SeekOrigin.Begin); 
            this.wordDocument = DocumentLoader4.LoadFromStream(temp); 
        } 
        return this.wordDocument; 
    } 
     
    /// <summary> 
    /// Get document info 
    /// </summary> 
    /// <returns></returns> 
    public IDocumentInfo GetDocumentInfo() 
    { 
        var docInfo = WordDocumentFormat.BuildDocumentInfo(GetDocDocument(), GetInputLength()); 
        // MHTML input is reported as HTML, and only Markdown input is reported as MD.
        docInfo.SetFileType(this.loadFormat == LoadFormat.Markdown ? GalnoRas.Redaction.FileType.MD : GalnoRas.Redaction.FileType.HTML); 
        return docInfo; 
    } 
     
    public void GeneratePreview(PreviewOptions options) 
    { 
        var previewOptions = options;  
     
        // Preview pages come from the Word conversion of the current HTML.
        var worker = new WordPagePreviewer(previewOptions, GetDocDocument()); 
        worker.RenderAllPages(); 
    } 
} 
