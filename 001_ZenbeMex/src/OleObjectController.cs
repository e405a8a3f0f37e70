/*
 * Turns an RTF object group into an OLE shape: it either creates an inline shape or fills in one
 * passed to it, then records class, data, kind and size on the shape's OleFormat.
 * ApplyWriterChange handles the Object and Result keywords through CreateShape and BeginResult,
 * and ApplyPendingChange pairs them with FinishObject and EndResult. Between BeginResult and
 * EndResult the result content goes under the shape or into a field, depending on the OLE kind.
 * Control words and subgroups go through ApplyPropertyValue, SetOleValue and ResolveChild, and
 * anything not recognised falls to the property handler or to the base class.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;

internal sealed class OleObjectController : FieldHandlerBase, IListLevelTarget
{
    /// <summary>
    /// Null until CreateShape runs when the controller is built with the state-only constructor;
    /// every GetOleFormat call dereferences it.
    /// </summary>
    private ZenbeMex.Drawing.Shape shape;

    /// <summary>
    /// True when this controller made the shape, which decides whether it pushes and pops the shape
    /// on the builder itself.
    /// </summary>
    private readonly bool isNewShape;

    /// <summary>
    /// Set only between BeginResult and EndResult; while it is true, CanHandleProperties returns
    /// true without checking OleFormat.
    /// </summary>
    private bool isInResult;

    private readonly PropertyCommandHandler propertyHandler;

    internal OleObjectController(RtfReaderState state) : base(state)
    {
        isNewShape = true;
        propertyHandler = new PropertyCommandHandler(state, this);
    }

    internal OleObjectController(RtfReaderState state, ZenbeMex.Drawing.Shape shape) : base(state)
    {
        this.shape = shape;
        isNewShape = false;
        propertyHandler = new PropertyCommandHandler(state, this);
    }

    internal override void ApplyWriterChange(ValueBuffer value)
    {
        switch (GetCurrentContext().GetKeyword())
        {
            case CompatMode.Object:
                CreateShape();
                break;

            case CompatMode.Result:
                BeginResult();
                break;

            default:
                base.ApplyWriterChange(value);
                break;
        }
    }

    internal override void ApplyPendingChange()
    {
        switch (GetCurrentContext().GetKeyword())
        {
            case CompatMode.Object:
                FinishObject();
                break;

            case CompatMode.Result:
                EndResult();
                break;

            default:
                base.ApplyPendingChange();
                break;
        }
    }

    private void CreateShape()
    {
        // A supplied shape keeps its wrap type; only a shape created here is forced inline.
        if (isNewShape)
        {
            shape = new ZenbeMex.Drawing.Shape(GetDocument());
            shape.WrapType = WrapType.Inline;
        }

        if (!shape.IsOle())
        {
            shape.SetShapeType(ShapeType.OleObject);
        }
    }

    private void BeginResult()
    {
        isInResult = true;
        // A linked object with no explicit link type and without shape property 4118 is treated as
        // the Link kind before the switch below.
        if (GetOleFormat().IsLink && !GetOleFormat().HasExplicitLinkType() && !shape.GetShapeProperties().Contains(4118))
        {
            GetOleFormat().SetKind(MarkerState.Link);
        }

        switch (GetOleFormat().GetKind())
        {
            case MarkerState.Static:
            case MarkerState.Automatic:
                // For the Static and Automatic kinds, only a created shape is pushed onto the
                // builder; EndResult or CloseStaticResult pops it later.
                if (isNewShape)
                {
                    GetBuilder().PushNode(shape);
                }

                break;

            case MarkerState.StaticWithPackage:
            case MarkerState.Link:
            case MarkerState.Embed:
                // The other supported kinds become a field: its code text is formatted from the
                // OLE description and appended as a Run, and then the embedded source is pushed as
                // the result.
                GetBuilder().StartField();
                string fieldCode = string.Format(StringTable.GetString(1247209682), OleLinkInfo.DescribeOle(GetOleFormat()).Replace(StringTable.GetString(1247037905), string.Empty));
                GetBuilder().AppendNode(new Run(GetDocument(), fieldCode, GetFormatting().GetRunProperties()));
                GetBuilder().PushNode((EmbeddedObjectSource)GetOleFormat().GetSource());
                break;

            default:
                // Any other kind throws InvalidOperationException.
                throw CreateUnsupportedKindException(GetOleFormat().GetKind());
        }
    }

    private void EndResult()
    {
        isInResult = false;
        switch (GetOleFormat().GetKind())
        {
            case MarkerState.Static:
            case MarkerState.Automatic:
                // The ShapeBase check avoids a second pop when CloseStaticResult has already
                // popped the shape for a Static object.
                if (isNewShape && GetBuilder().GetCurrentNode() is ShapeBase)
                {
                    GetBuilder().PopNode();
                }

                break;

            case MarkerState.StaticWithPackage:
            case MarkerState.Link:
            case MarkerState.Embed:
                GetBuilder().EndField();
                break;

            default:
                throw CreateUnsupportedKindException(GetOleFormat().GetKind());
        }
    }

    private static InvalidOperationException CreateUnsupportedKindException(MarkerState kind)
    {
        // Kinds other than StaticWithPackage and Unknown get the default name text.
        var kindName = StringTable.GetString(1247032536);
        switch (kind)
        {
            case MarkerState.StaticWithPackage:
                kindName = StringTable.GetString(1247036459);
                break;

            case MarkerState.Unknown:
                kindName = StringTable.GetString(1247295289);
                break;
        }

        return new InvalidOperationException(string.Format(StringTable.GetString(1247295275), kindName));
    }

    private void FinishObject()
    {
        // A non-linked object with no source data ends up as a plain image shape.
        if (!GetOleFormat().IsLink && GetOleFormat().GetSource() == null)
        {
            ConvertToImage();
        }
    }

    private void ConvertToImage()
    {
        // Switches the shape type and drops a fixed set of shape properties by id, keeping the
        // rest for the image.
        shape.SetShapeType(ShapeType.Image);
        shape.GetShapeProperties().Remove(4116);
        shape.GetShapeProperties().Remove(4119);
        shape.GetShapeProperties().Remove(826);
        shape.GetShapeProperties().Remove(4118);
        shape.GetShapeProperties().Remove(4112);
        shape.GetShapeProperties().Remove(4114);
        shape.GetShapeProperties().Remove(4115);
        shape.GetShapeProperties().Remove(267);
    }

    internal override void ApplyPropertyValue(ValueBuffer value)
    {
        var name = value.GetAsString();
        if (name != null)
        {
            // Each recognised name is matched against StringTable text and returns early; width
            // and height values go through UnitConverter4.TwipsToPoints.
            if (name == StringTable.GetString(1247295133))
            {
                shape.SetWidth(UnitConverter4.TwipsToPoints(value.ParseInt()));
                return;
            }

            if (name == StringTable.GetString(1247295113))
            {
                shape.SetHeight(UnitConverter4.TwipsToPoints(value.ParseInt()));
                return;
            }

            if (name == StringTable.GetString(1247295214))
            {
                GetOleFormat().SetKind(MarkerState.Automatic);
                return;
            }

            if (name == StringTable.GetString(1247295235))
            {
                shape.SetShapeType(ShapeType.OleControl);
                return;
            }

            if (name == StringTable.GetString(1247295161))
            {
                GetOleFormat().SourceFullName = StringTable.GetString(1247032340);
                GetOleFormat().AutoUpdate = true;
                return;
            }

            if (name == StringTable.GetString(1247295229))
            {
                GetOleFormat().SourceFullName = StringTable.GetString(1247032340);
                return;
            }

            if (name == StringTable.GetString(1247295077))
            {
                GetOleFormat().SetKind(MarkerState.Static);
                return;
            }

            if (name == StringTable.GetString(1247295199))
            {
                GetOleFormat().SetKind(MarkerState.Embed);
                return;
            }

            if (name == StringTable.GetString(1247295109))
            {
                GetOleFormat().SetKind(MarkerState.StaticWithPackage);
                return;
            }

            if (name == StringTable.GetString(1247295176))
            {
                GetOleFormat().SetKind(MarkerState.Link);
                return;
            }

            // These names are not applied; they only raise a minor formatting-loss notice.
            if (name == StringTable.GetString(1247295151)
                || name == StringTable.GetString(1247295029)
                || name == StringTable.GetString(1247295093)
                || name == StringTable.GetString(1247295045)
                || name == StringTable.GetString(1247295013)
                || name == StringTable.GetString(1247295061)
                || name == StringTable.GetString(1247294980)
                || name == StringTable.GetString(1247294955)
                || name == StringTable.GetString(1247294938)
                || name == StringTable.GetString(1247294997))
            {
                ReaderState.RaiseMinorFormattingLoss(name);
                return;
            }
        }

        // Unmatched or null names go to the property handler first, and to the base class only
        // when the handler declines; if CanHandleProperties is false, the value is dropped.
        if (CanHandleProperties() && !TryHandleProperty(value))
        {
            base.ApplyPropertyValue(value);
        }
    }

    private bool TryHandleProperty(ValueBuffer value)
    {
        return propertyHandler.TryHandle(value);
    }

    private bool CanHandleProperties()
    {
        if (isInResult)
        {
            return true;
        }

        if (GetOleFormat() == null)
        {
            return false;
        }

        return true;
    }

    internal override void SetOleValue(ValueBuffer value)
    {
        switch (GetCurrentContext().GetKeyword())
        {
            case CompatMode.ObjClass:
                // ObjClass sets ProgId, which ReadObjectData then keeps in place of the record's
                // name.
                GetOleFormat().ProgId = value.GetText();
                break;

            case CompatMode.ObjData:
                ReadObjectData(value);
                break;

            case CompatMode.ObjAlias:
            case CompatMode.ObjName:
            case CompatMode.ObjSect:
                ReaderState.RaiseMinorFormattingLoss(GetCurrentContext().GetName());
                break;

            default:
                if (CanHandleProperties())
                {
                    // Pops a new Static shape that BeginResult pushed, before the base class takes
                    // the value.
                    CloseStaticResult();
                    base.SetOleValue(value);
                }

                break;
        }
    }

    private void CloseStaticResult()
    {
        // Applies only inside a Result group, for the Static kind on a shape this controller
        // created.
        if (GetCurrentContext().GetKeyword() == CompatMode.Result && GetOleFormat().GetKind() == MarkerState.Static && isNewShape)
        {
            GetBuilder().PopNode();
        }
    }

    private void ReadObjectData(ValueBuffer value)
    {
        // The group's text bytes are read as an ASCII binary record; a null record means nothing
        // is recorded.
        var record = PackageRecord.ReadRecord(new System.IO.BinaryReader(new System.IO.MemoryStream(value.GetTextBytes()), System.Text.Encoding.ASCII));
        if (record == null)
        {
            return;
        }

        if (!StringHelper.HasChars(GetOleFormat().ProgId))
        {
            GetOleFormat().ProgId = record.GetRecordName();
        }

        // Linked records supply only the source name and item, and no embedded source is set.
        if (record.ReadKind() == OleKind.Link)
        {
            var linked = (LinkedContent)record;
            GetOleFormat().SourceFullName = linked.GetSourceFullName();
            GetOleFormat().SourceItem = linked.GetSourceItem();
            return;
        }

        var data = ((EmbeddedContent)record).GetData();
        CompoundStorage storage;
        // Container-format data is read directly; other bytes are wrapped by OleContainerBuilder
        // using the ProgId settled above.
        if (BinaryContainer.IsContainer(data, 4))
        {
            var container = new BinaryContainer(new System.IO.MemoryStream(data));
            storage = container.ReadStorage();
        }
        else
        {
            storage = OleContainerBuilder.CreateFromBytes(GetOleFormat().ProgId, data);
        }

        // Each embedded source gets a fresh id from ReaderState.NextId.
        GetOleFormat().SetSource(new EmbeddedObjectSource(ReaderState.NextId(), storage));
        // A linked object with embedded data may also carry its source name and item inside the
        // storage.
        if (GetOleFormat().IsLink)
        {
            var pair = LegacyStringPair.FromStorage(storage);
            if (pair != null)
            {
                GetOleFormat().SourceFullName = pair.GetKey();
                GetOleFormat().SourceItem = pair.GetLabel();
            }
        }
    }

    internal override ChildHandler ResolveChild(ChildContext context)
    {
        switch (context.GetKeyword())
        {
            case CompatMode.ObjClass:
            case CompatMode.Result:
            case CompatMode.ObjAlias:
            case CompatMode.ObjName:
            case CompatMode.ObjSect:
                return this;

            case CompatMode.ObjData:
                // ObjData is accepted only directly inside an Object group; elsewhere null is
                // returned.
                if (GetCurrentContext().GetKeyword() != CompatMode.Object)
                {
                    return null;
                }

                return this;

            case CompatMode.Shp:
                // A nested shape group gets its own handler that works on the same shape.
                return new OleShapeHandler(ReaderState, shape);
        }

        return base.ResolveChild(context);
    }

    private OleFormat GetOleFormat()
    {
        return shape.OleFormat;
    }

    PropertyBag4 IListLevelTarget.GetProperties()
    {
        return shape.GetPropertyBag();
    }

    /// <summary>
    /// Supplies no paragraph format; only the shape's property bag serves list-level properties.
    /// </summary>
    ParagraphFormat3 IListLevelTarget.GetParagraphFormat()
    {
        return null;
    }

}
