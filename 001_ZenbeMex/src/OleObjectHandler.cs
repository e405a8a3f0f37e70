/*
 * Reads an OLE object group from a control-word stream into a drawing shape and its OLE format,
 * then places it in the document being built. StartObject creates or reuses the shape.
 * ParseAttribute and ParseValue fill in the link type, size, ProgId and object data, and
 * ReadObjectData turns the data bytes into a storage-backed OLE object. When the result group
 * opens, an embedded object is appended as the shape, while a linked one becomes a placeholder
 * holding a text run and the OLE object. EndObject turns a non-linked shape that has no OLE object
 * into an image. Every step shares the shape and the inResult flag.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;
using System.IO;
using System.Text;

internal sealed class OleObjectHandler : FieldHandlerBase2, IListFormatHost
{
    /// <summary>
    /// Comes from the second constructor, or is created in StartObject when ownsShape is true.
    /// </summary>
    private ZenbeMex.Drawing.Shape shape;
    /// <summary>
    /// True only for the first constructor. Only an owned shape is created here and appended to or
    /// exited from the builder.
    /// </summary>
    private readonly bool ownsShape;
    /// <summary>
    /// True between StartResult and EndResult. While true, IsActive is true.
    /// </summary>
    private bool inResult;
    private readonly NumberFormatHandler formatHandler;

    /// <summary>
    /// With this constructor the shape stays null until StartObject runs, so no other method that
    /// reads the shape may run before it.
    /// </summary>
    internal OleObjectHandler(ParserContext context) : base(context)
    {
        this.ownsShape = true;
        this.formatHandler = new NumberFormatHandler(context, this);
    }

    /// <summary>
    /// Uses a shape supplied by the caller. This handler never appends it to the builder.
    /// </summary>
    internal OleObjectHandler(ParserContext context, ZenbeMex.Drawing.Shape ole) : base(context)
    {
        this.shape = ole;
        this.ownsShape = false;
        this.formatHandler = new NumberFormatHandler(context, this);
    }

    /// <summary>
    /// Dispatches on the kind of the current control word. Object and result words start their
    /// group here, and all other words go to the base handler.
    /// </summary>
    internal override void HandleAttribute(ByteBuffer3 node)
    {
        switch (this.GetCurrentWord().GetKind())
        {
            case NodeKind4.Object:
                this.StartObject();
                return;

            case NodeKind4.ObjectResult:
                this.StartResult();
                return;
        }
        base.HandleAttribute(node);
    }

    internal override void HandleElementEnd()
    {
        switch (this.GetCurrentWord().GetKind())
        {
            case NodeKind4.Object:
                this.EndObject();
                return;

            case NodeKind4.ObjectResult:
                this.EndResult();
                return;
        }
        base.HandleElementEnd();
    }

    /// <summary>
    /// For an owned shape, each call replaces the shape with a new inline one. The OleObject type
    /// is set only when the shape has no type yet, so a type chosen earlier is kept.
    /// </summary>
    private void StartObject()
    {
        if (this.ownsShape)
        {
            this.shape = new ZenbeMex.Drawing.Shape((DocumentBase) this.GetDocument());
            this.shape.WrapType = WrapType.Inline;
        }
        if (!this.shape.HasShapeType())
        {
            this.shape.SetShapeType(ShapeType.OleObject);
        }
    }

    private void StartResult()
    {
        this.inResult = true;
        // A link that has not been updated and whose shape lacks property 0x1016 is forced to the
        // plain Link type before the switch below.
        if (this.GetOleFormat().IsLink && !this.GetOleFormat().IsLinkUpdated() && !this.shape.GetProperties().Contains(0x1016))
        {
            this.GetOleFormat().SetLinkType(OleLinkType.Link);
        }
        // Embedded kinds append the shape only when this handler owns it. Link kinds wrap a text
        // run and the OLE object in a placeholder. Any other kind, including Publisher, throws.
        switch (this.GetOleFormat().GetLinkType())
        {
            case OleLinkType.Embedded:
            case OleLinkType.EmbeddedControl:
                if (this.ownsShape)
                {
                    this.GetBuilder().Append((ShapeBase) this.shape);
                }
                return;

            case OleLinkType.AutoLink:
            case OleLinkType.Link:
            case OleLinkType.Subscriber:
            {
                this.GetBuilder().StartPlaceholder();
                // The run text is a table format string filled with the link source, after every
                // occurrence of a table substring has been removed from that source.
                string text = string.Format(StringTable2.Lookup(-2076718978), OleLinkInfo.GetLinkSource(this.GetOleFormat()).Replace(StringTable2.Lookup(-2076873935), string.Empty));
                this.GetBuilder().InsertNode(new Run((DocumentBase) this.GetDocument(), text, this.GetState().GetRunProperties()));
                this.GetBuilder().Append((FieldSeparatorOptions) this.GetOleFormat().GetOleObject());
                return;
            }
            default:
                throw CreateUnsupportedLinkTypeException(this.GetOleFormat().GetLinkType());
        }
    }

    /// <summary>
    /// Mirrors StartResult. For embedded kinds it exits the node only when the builder is still on
    /// a shape, because FinishResult may already have left it. Link kinds close the placeholder
    /// opened in StartResult.
    /// </summary>
    private void EndResult()
    {
        this.inResult = false;
        switch (this.GetOleFormat().GetLinkType())
        {
            case OleLinkType.Embedded:
            case OleLinkType.EmbeddedControl:
                if (this.ownsShape && (this.GetBuilder().GetCurrentNode() is ShapeBase))
                {
                    this.GetBuilder().ExitNode();
                }
                return;

            case OleLinkType.AutoLink:
            case OleLinkType.Link:
            case OleLinkType.Subscriber:
                this.GetBuilder().EndPlaceholder();
                return;

            default:
                throw CreateUnsupportedLinkTypeException(this.GetOleFormat().GetLinkType());
        }
    }

    /// <summary>
    /// Starts from a default reason, chooses a specific one for AutoLink and Publisher, and wraps
    /// the reason in a formatted message.
    /// </summary>
    private static InvalidOperationException CreateUnsupportedLinkTypeException(OleLinkType linkType)
    {
        string reason = StringTable2.Lookup(-2076895688);
        switch (linkType)
        {
            case OleLinkType.AutoLink:
                reason = StringTable2.Lookup(-2076875061);
                break;

            case OleLinkType.Publisher:
                reason = StringTable2.Lookup(-2076631933);
                break;
        }
        return new InvalidOperationException(string.Format(StringTable2.Lookup(-2076631875), reason));
    }

    /// <summary>
    /// A non-linked object with no OLE object loaded, for example when no data value arrived, is
    /// kept as a plain image.
    /// </summary>
    private void EndObject()
    {
        if (!this.GetOleFormat().IsLink && (this.GetOleFormat().GetOleObject() == null))
        {
            this.ConvertToImage();
        }
    }

    /// <summary>
    /// Changes the shape to an image and removes the listed property keys from it.
    /// </summary>
    private void ConvertToImage()
    {
        this.shape.SetShapeType(ShapeType.Image);
        this.shape.GetProperties().Remove(0x1014);
        this.shape.GetProperties().Remove(0x1017);
        this.shape.GetProperties().Remove(0x33A);
        this.shape.GetProperties().Remove(0x1016);
        this.shape.GetProperties().Remove(0x1010);
        this.shape.GetProperties().Remove(0x1012);
        this.shape.GetProperties().Remove(0x1013);
        this.shape.GetProperties().Remove(0x10B);
    }

    /// <summary>
    /// Compares the name with table strings. Recognized names set the shape type, the source name
    /// and auto-update, the width or height converted by UnitConverter.ToPoints, or the link type.
    /// A further group of names is only reported as unsupported. Every match returns at once.
    /// </summary>
    internal override void ParseAttribute(ByteBuffer3 node)
    {
        string name = node.GetName();
        if (name != null)
        {
            if (name == StringTable2.Lookup(-2076631851))
            {
                this.shape.SetShapeType(ShapeType.OleControl);
                return;
            }
            if (name == StringTable2.Lookup(-2076631865))
            {
                this.GetOleFormat().SourceFullName = StringTable2.Lookup(-2076895500);
                return;
            }
            if (name == StringTable2.Lookup(-2076631293))
            {
                this.GetOleFormat().SourceFullName = StringTable2.Lookup(-2076895500);
                this.GetOleFormat().AutoUpdate = true;
                return;
            }
            if (name == StringTable2.Lookup(-2076631257))
            {
                this.shape.SetWidth(UnitConverter.ToPoints(node.GetIntValue()));
                return;
            }
            if (name == StringTable2.Lookup(-2076631213))
            {
                this.shape.SetHeight(UnitConverter.ToPoints(node.GetIntValue()));
                return;
            }
            if (name == StringTable2.Lookup(-2076631824))
            {
                this.GetOleFormat().SetLinkType(OleLinkType.EmbeddedControl);
                return;
            }
            if (name == StringTable2.Lookup(-2076631839))
            {
                this.GetOleFormat().SetLinkType(OleLinkType.Subscriber);
                return;
            }
            if (name == StringTable2.Lookup(-2076631217))
            {
                this.GetOleFormat().SetLinkType(OleLinkType.AutoLink);
                return;
            }
            if (name == StringTable2.Lookup(-2076631278))
            {
                this.GetOleFormat().SetLinkType(OleLinkType.Link);
                return;
            }
            if (name == StringTable2.Lookup(-2076631185))
            {
                this.GetOleFormat().SetLinkType(OleLinkType.Embedded);
                return;
            }
            if ((name == StringTable2.Lookup(-2076631247)) || (name == StringTable2.Lookup(-2076631169)) || (name == StringTable2.Lookup(-2076631137)) || (name == StringTable2.Lookup(-2076631153)) || (name == StringTable2.Lookup(-2076631105)) || (name == StringTable2.Lookup(-2076631121)) || (name == StringTable2.Lookup(-2076631073)) || (name == StringTable2.Lookup(-2076631090)) || (name == StringTable2.Lookup(-2076631043)) || (name == StringTable2.Lookup(-2076631060)))
            {
                this.Context.ReportUnsupported(node.GetName());
                return;
            }
        }
        // Unmatched or null names are handled only while IsActive is true. The number format
        // handler gets the node first, and the base handler gets it only if the format handler
        // declines.
        if (this.IsActive() && !this.HandleFormatAttribute(node))
        {
            base.ParseAttribute(node);
        }
    }

    private bool HandleFormatAttribute(ByteBuffer3 node) => 
        this.formatHandler.TryHandle(node);

    /// <summary>
    /// True inside the result group, or whenever the shape has an OleFormat.
    /// </summary>
    private bool IsActive() => 
        this.inResult || (this.GetOleFormat() != null);

    /// <summary>
    /// The class value sets the ProgId and the data value is decoded. Name, alias and section
    /// values are reported as unsupported. Any other value is passed to the base handler, but only
    /// while IsActive is true, and only after FinishResult.
    /// </summary>
    internal override void ParseValue(ByteBuffer3 node)
    {
        NodeKind4 kind = this.GetCurrentWord().GetKind();
        switch (kind)
        {
            case NodeKind4.ObjectClass:
                this.GetOleFormat().ProgId = node.GetText();
                return;

            case NodeKind4.ObjectData:
                this.ReadObjectData(node);
                return;
        }
        if ((kind == NodeKind4.ObjectName) || (kind == NodeKind4.ObjectAlias) || (kind == NodeKind4.ObjectSection))
        {
            this.Context.ReportUnsupported(this.GetCurrentWord().GetName());
            return;
        }
        if (this.IsActive())
        {
            this.FinishResult();
            base.ParseValue(node);
        }
    }

    /// <summary>
    /// When text arrives directly in the result of an owned embedded object while the builder is
    /// still on the shape, the builder leaves the shape first, so the text is not inserted into it.
    /// </summary>
    private void FinishResult()
    {
        if ((this.GetCurrentWord().GetKind() == NodeKind4.ObjectResult) && (this.GetOleFormat().GetLinkType() == OleLinkType.Embedded) && this.ownsShape && (this.GetBuilder().GetCurrentNode() is ShapeBase))
        {
            this.GetBuilder().ExitNode();
        }
    }

    /// <summary>
    /// Decodes the object data bytes through ObjectDataHeader.Read, and a null header leaves
    /// everything unchanged. The header's ProgId is used only when no valid ProgId is set yet. A
    /// link header copies the source name and item. Any other header is treated as embedded data,
    /// turned into storage and stored as the OLE object.
    /// </summary>
    private void ReadObjectData(ByteBuffer3 node)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(node.GetBytes()), Encoding.ASCII);
        ObjectDataHeader header = ObjectDataHeader.Read(reader);
        if (header != null)
        {
            if (!StringHelper.IsValid(this.GetOleFormat().ProgId))
            {
                this.GetOleFormat().ProgId = header.GetProgId();
            }
            if (header.GetKind() == EntryKind3.Link)
            {
                // The casts rely on a Link header being an OleObjectRecord and every other header
                // being an EmbeddedObjectRecord. Any other type would throw InvalidCastException.
                OleObjectRecord record = (OleObjectRecord) header;
                this.GetOleFormat().SourceFullName = record.GetSourceFullName();
                this.GetOleFormat().SourceItem = record.GetSourceItem();
            }
            else
            {
                byte[] data = ((EmbeddedObjectRecord) header).GetData();
                StorageDirectory storage;
                // When CompoundDocument.HasSignature(data, 4) is true, the bytes are opened as a
                // compound document and its root is used. Otherwise OleEmbedding builds the
                // storage from the ProgId and the raw bytes.
                if (CompoundDocument.HasSignature(data, 4))
                {
                    CompoundDocument document = new CompoundDocument(new MemoryStream(data));
                    storage = document.GetRoot();
                }
                else
                {
                    storage = OleEmbedding.OpenFromBytes(this.GetOleFormat().ProgId, data);
                }
                this.GetOleFormat().SetOleObject(new FieldSeparatorOptions(this.Context.GetDocument(), storage));
                // For a linked object the source name and item are read from a storage entry, and
                // only when StorageEntry.Find finds one.
                if (this.GetOleFormat().IsLink)
                {
                    StorageEntry entry = StorageEntry.Find(storage);
                    if (entry != null)
                    {
                        this.GetOleFormat().SourceFullName = entry.GetFileName();
                        this.GetOleFormat().SourceItem = entry.GetItem();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Object sub-groups stay with this handler. Data is accepted only directly under the object
    /// word, and returns null elsewhere. A picture gets an image handler that works on the same
    /// shape.
    /// </summary>
    internal override ControlWordHandler ResolveChild(ControlWord word)
    {
        NodeKind4 kind = word.GetKind();
        switch (kind)
        {
            case NodeKind4.ObjectClass:
            case NodeKind4.ObjectResult:
            case NodeKind4.ObjectName:
            case NodeKind4.ObjectAlias:
            case NodeKind4.ObjectSection:
                return this;

            case NodeKind4.ObjectData:
                if (this.GetCurrentWord().GetKind() != NodeKind4.Object)
                {
                    return null;
                }
                return this;

            case NodeKind4.Picture:
                return new ImageShapeHandler(this.Context, this.shape);
        }
        return base.ResolveChild(word);
    }

    /// <summary>
    /// Reads through the shape, so the shape must already be set.
    /// </summary>
    private OleFormat GetOleFormat() => 
        this.shape.OleFormat;

    /// <summary>
    /// List formatting takes its font from the shape and has no paragraph format.
    /// </summary>
    FontProperties IListFormatHost.GetFontProperties() => 
        this.shape.GetFontProperties();

    ParagraphFormatData2 IListFormatHost.GetParagraphFormat() => 
        null;
}
