/*
 * Reads an optional package part, found through the document entry and the web settings part type,
 * and fills the package settings from it. Parse walks the child elements and hands them to readers
 * for frame sets, resources and keys; anything else is skipped. Frame readers add FrameDescriptor
 * objects to the settings. Resource readers collect an ordered id list and load a referenced
 * binary part. Key readers gather KeyIvPair values by id. Only after the whole part has been read
 * does ApplyKeys run and each frame with a source get its index in the id list, so ids that appear
 * after the frames that name them still resolve.
 */
using System;
using System.Collections.Generic;

internal sealed partial class StyleSheetParser
{
    /// <summary>
    /// Both fields are set only once Parse finds the part, and every Read method depends on them.
    /// </summary>
    private PackageContext context;
    private DocxReader reader;
    /// <summary>
    /// Ids in document order; a frame's Index is a position in this list.
    /// </summary>
    private readonly System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Key pairs by id, where a repeated id keeps the last pair read.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, KeyIvPair> keys = new System.Collections.Generic.Dictionary<string, KeyIvPair>();
    /// <summary>
    /// Frames paired with the source id they named, turned into indexes after parsing.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<FrameDescriptor, string> frameSources = new System.Collections.Generic.Dictionary<FrameDescriptor, string>();
    internal static void Load(PackageContext packageContext) 
    {
        // A new parser per load, so collected ids, keys and frame sources never carry over between
        // packages.
        StyleSheetParser parser = new StyleSheetParser();
        parser.Parse(packageContext);
    }
    private void Parse(PackageContext packageContext) 
    {
        ArchiveEntry entry = packageContext.FindEntry(packageContext.GetDocumentEntry(), packageContext.GetPartTypes().GetWebSettingsType());
        // When the part is missing, the settings are left unchanged.
        if (entry == null) 
        {
            return;
        }
        this.context = packageContext;
        this.reader = new DocxReader(entry, this.context.GetLoadOptions());
        while (this.reader.ReadUntilElement(StringTable2.Lookup(-2076405325)))
        {
            string name = this.reader.GetLocalName();
            // Two different element names lead to the same frameset reader.
            if (name == StringTable2.Lookup(-2076405388) || name == StringTable2.Lookup(-2076405402))
            {
                this.ReadFramesets();
            }
            else if (name == StringTable2.Lookup(-2076405355))
            {
                this.ReadResources();
            }
            else if (name == StringTable2.Lookup(-2076405370))
            {
                this.ReadKeys();
            }
            else
            {
                this.reader.SkipToEnd();
            }
        }
        this.ApplyKeys();
        this.ResolveFrameIndexes();
    }
    private void ReadFramesets() 
    {
        // The frame list is created once and shared, so frames from several framesets are appended
        // in reading order.
        if (this.context.Settings.GetFrames() == null) 
        {
            this.context.Settings.SetFrames(new System.Collections.Generic.List<FrameDescriptor>());
        }
        string elementName = this.reader.GetLocalName();
        // The current element's own name serves as the end marker, which works for both frameset
        // names.
        while (this.reader.ReadUntilElement(elementName))
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076405335))
            {
                this.ReadFrame();
            }
            else
            {
                this.reader.SkipToEnd();
            }
        }
    }
    private void ReadFrame() 
    {
        FrameDescriptor frame = new FrameDescriptor();
        // The frame is added to the list before it is filled in, so the list order follows the
        // order in which frames start in the part.
        this.context.Settings.GetFrames().Add(frame);
        string name;
        // The four edge attributes are parsed as hex integers. A boolean attribute set to true
        // marks the content as Empty.
        while (this.reader.HasAttributes())
        {
            name = this.reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076405340))
            {
                frame.Left = ValueConverter8.ParseHexInt(this.reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076405301))
            {
                frame.Top = ValueConverter8.ParseHexInt(this.reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076405256))
            {
                frame.Right = ValueConverter8.ParseHexInt(this.reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076405265))
            {
                frame.Bottom = ValueConverter8.ParseHexInt(this.reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076405732))
            {
                if (this.reader.ValueBool())
                {
                    frame.Image = FrameContentKind.Empty;
                }
            }
        }
        // Each recognised child element sets the content kind, so when a frame has several, the
        // last one read decides Image. A source child stores its id attribute for
        // ResolveFrameIndexes.
        while (this.reader.ReadUntilElement(StringTable2.Lookup(-2076405335)))
        {
            name = this.reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076405751))
            {
                frame.Image = FrameContentKind.Source;
                this.frameSources[frame] = this.reader.GetAttribute(StringTable2.Lookup(-2076405667), string.Empty);
            }
            else if (name == StringTable2.Lookup(-2076405753))
            {
                this.ReadFrameStyle(frame);
            }
            else if (name == StringTable2.Lookup(-2076405699))
            {
                frame.Image = FrameContentKind.Text;
                frame.Title = this.reader.GetAttribute(StringTable2.Lookup(-2076405681), string.Empty);
            }
            else if (name == StringTable2.Lookup(-2076405719))
            {
                frame.Image = FrameContentKind.Symbol;
                // The flags come from the element's text, not from an attribute.
                frame.Flags = ValueConverter8.ParseHexInt(this.reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076405721))
            {
                frame.Image = FrameContentKind.Caption;
                frame.Title = this.reader.GetAttribute(StringTable2.Lookup(-2076405681), string.Empty);
            }
            else
            {
                this.reader.SkipToEnd();
            }
        }
    }
    /// <summary>
    /// Two attributes set the style, one as a hex number and one through ModuleKindConverter, and
    /// either marks the content as Style. The depth attribute is parsed as hex.
    /// </summary>
    private void ReadFrameStyle(FrameDescriptor frame) 
    {
        while (this.reader.HasAttributes())
        {
            string name = this.reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076405633))
            {
                frame.Image = FrameContentKind.Style;
                frame.Style = (ModuleKind)ValueConverter8.ParseHexInt(this.reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076405656))
            {
                frame.Image = FrameContentKind.Style;
                frame.Style = ModuleKindConverter.FromString(this.reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076405606))
            {
                frame.Depth = ValueConverter8.ParseHexInt(this.reader.GetValue());
            }
        }
    }
    private void ReadResources() 
    {
        while (this.reader.ReadUntilElement(StringTable2.Lookup(-2076405355)))
        {
            string name = this.reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076405610))
            {
                this.ReadIdList();
            }
            else if (name == StringTable2.Lookup(-2076405628))
            {
                this.ReadStyleData();
            }
            else
            {
                this.reader.SkipToEnd();
            }
        }
    }
    private void ReadIdList() 
    {
        while (this.reader.ReadUntilElement(StringTable2.Lookup(-2076405610)))
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076405590))
            {
                this.ReadIdAttributes();
            }
            else
            {
                this.reader.SkipToEnd();
            }
        }
    }
    private void ReadIdAttributes() 
    {
        while (this.reader.HasAttributes())
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076405667))
            {
                this.ids.Add(this.reader.GetValue());
            }
        }
    }
    private void ReadStyleData() 
    {
        // The element's value is a relationship id. It is resolved against the source document to
        // a target part, and that part's whole stream becomes the style data; a later element of
        // this kind replaces an earlier one.
        string relationshipId = this.reader.ReadValue();
        string target = this.reader.GetSourceDocument().ResolveTarget(relationshipId);
        ArchiveEntry entry = this.context.FindEntry(target);
        this.context.Settings.SetStyleData(StreamUtil.ReadAllBytes(entry.GetStream()));
    }
    private void ReadKeys() 
    {
        while (this.reader.ReadUntilElement(StringTable2.Lookup(-2076405370)))
        {
            if (this.reader.GetLocalName() == StringTable2.Lookup(-2076405751))
            {
                this.ReadKey();
            }
            else
            {
                this.reader.SkipToEnd();
            }
        }
    }
    private void ReadKey() 
    {
        string id = null;
        KeyIvPair pair = new KeyIvPair();
        // The IV is decoded from base64, which throws FormatException on malformed text. The key
        // is read in either named or hex form, and whichever attribute comes later wins.
        while (this.reader.HasAttributes())
        {
            string name = this.reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076405667))
            {
                id = this.reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076405541))
            {
                pair.Iv = Convert.FromBase64String(this.reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076405548))
            {
                pair.Key = ModuleKindConverter.FromString(this.reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076405509))
            {
                pair.Key = (ModuleKind)ValueConverter8.ParseHexInt(this.reader.GetValue());
            }
        }
        // A pair is stored only when its id passes StringHelper.IsValid; otherwise it is dropped.
        if (StringHelper.IsValid(id)) 
        {
            this.keys[id]=pair;
        }
    }
    private void ResolveFrameIndexes() 
    {
        // A frame whose source id is not in the list gets index -1.
        foreach (System.Collections.Generic.KeyValuePair<FrameDescriptor, string> entry in this.frameSources)
        {
            string source = entry.Value;
            entry.Key.Index = this.IndexOfId(source);
        }
    }
    /// <summary>
    /// A linear search that returns the first match, so a duplicated id resolves to its first
    /// occurrence.
    /// </summary>
    private int IndexOfId(string id) 
    {
        for (int i = 0; i < this.ids.Count; i ++) 
        {
            if (this.ids[i] == id) 
            {
                return i;
            }
        }
        return -1;
    }
}
