/*
 * Reads and writes multiline text entities in the binary drawing stream and resolves their
 * displayed text. HasExtendedData reads the points, widths, height, attachment, direction and text
 * in a fixed order, and HasExtraData writes them in the same order, so the two must stay in step.
 * ReadExtraData works on the whole entity collection: it may replace the text with a value taken
 * from linked XRecords, and it copies a style name from a referenced style record. Empty virtual
 * hooks let subclasses insert extra fields at fixed points in both sequences.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal class MTextEntityHandler : CadEntityHandler2
{
    /// <summary>
    /// Both patterns come from the resource string table and are compiled once per type.
    /// pfieldRegex decides whether the text needs resolving, and it also rejects any candidate that
    /// still matches it.
    /// </summary>
    private static readonly Regex pfieldRegex = new Regex(ResourceStrings2.GetString(-923302161));
    private static readonly Regex numberRegex = new Regex(ResourceStrings2.GetString(-923302202));

    /// <summary>
    /// Typed view of the entity the base handler holds; OnEntityAssigned keeps it in step when the
    /// entity is replaced.
    /// </summary>
    private CadMText text;

    public MTextEntityHandler(CadMText text, AcDbObjectType objectType, DimensionData file)
                : base(text, objectType, file)
    {
        this.SetEntity(text);
    }

    public CadMText GetEntity2()
    {
        return this.text;
    }

    public void SetEntity(CadMText text)
    {
        this.text = text;
    }

    public override void ReadExtraData(EntityCollection content)
    {
        base.ReadExtraData(content);

        this.UpdateFromExtension(content);

        // Only the first reference with code 5 that resolves to a TextStyleRecord2 sets the style
        // name, and the method returns there. Text resolution has already run above, so the early
        // return does not skip it.
        foreach (HandleEntry handle in this.GetReferences())
        {
            if (handle.GetCode() == 5 && content.FindByHandle(handle.GetHandle()) is TextStyleRecord2 style)
            {
                this.GetEntity2().TextStyleName = style.GetStyle().StyleName;
                return;
            }
        }
    }

    public override bool HasExtendedData()
    {
        this.Read3DPointInto(this.GetEntity2().InsertionPoint);
        this.Read3DPointInto(this.GetEntity2().ExtrusionDirection);
        this.Read3DPointInto(this.GetEntity2().DirectionVector);

        this.GetEntity2().ReferenceRectangleWidth = this.ReadDoubleField();

        this.OnBeginInsertion();

        this.GetEntity2().InitialTextHeight = this.ReadDoubleField();
        // Both values are read as 16-bit numbers and cast straight to their enums with no range
        // check, so an unknown number becomes an unnamed enum value.
        this.GetEntity2().AttachmentPoint = (CadAttachmentPoint)this.ReadShort();
        this.GetEntity2().DrawingDirection = (CadDrawingDirection)this.ReadShort();
        this.GetEntity2().Extents = this.ReadDoubleField();
        this.GetEntity2().HorizontalWidth = this.ReadDoubleField();
        this.GetEntity2().Text = this.ReadText();

        this.UpdateTableFlag();
        this.OnWriteRotation();
        this.UpdateDefaultMTextSetting4();
        return true;
    }

    protected override bool HasExtraData(BitWriter5 streamWriter)
    {
        // The writes mirror the read order in HasExtendedData, with the hooks at the matching
        // points.
        this.reader.WritePoint3D(this.GetEntity2().InsertionPoint);
        this.reader.WritePoint3D(this.GetEntity2().ExtrusionDirection);
        this.reader.WritePoint3D(this.GetEntity2().DirectionVector);

        this.reader.WriteDouble(this.GetEntity2().ReferenceRectangleWidth);

        this.OnReadReferenceWidth();

        this.reader.WriteDouble(this.GetEntity2().InitialTextHeight);
        this.reader.WriteSmallInt((short)this.GetEntity2().AttachmentPoint);
        this.reader.WriteSmallInt((short)this.GetEntity2().DrawingDirection);
        this.reader.WriteDouble(0);
        // A null HorizontalWidth is written as 0.
        this.reader.WriteDouble(this.GetEntity2().HorizontalWidth ?? 0);
        this.WriteText(this.GetEntity2().Text);

        this.OnReadInitialHeight();
        this.OnReadColor();
        this.OnReadSpacing();
        return true;
    }

    internal override string ReadText()
    {
        // Text uses the label encoding from the base handler in both directions.
        return this.ReadLabel();
    }

    internal override void WriteText(string value)
    {
        this.WriteLabel(value);
    }

    protected override void OnEntityAssigned(CadEntityBase entity)
    {
        this.SetEntity((CadMText)entity);
    }

    protected virtual void OnBeginInsertion()
    {
    }

    protected virtual void UpdateTableFlag()
    {
    }

    protected virtual void OnWriteRotation()
    {
    }

    protected virtual void UpdateDefaultMTextSetting4()
    {
    }

    protected virtual void OnReadReferenceWidth()
    {
    }

    protected virtual void OnReadInitialHeight()
    {
    }

    protected virtual void OnReadColor()
    {
    }

    protected virtual void OnReadSpacing()
    {
    }

    private void UpdateFromExtension(EntityCollection file)
    {
        // Unless FullText matches pfieldRegex, the text read from the stream is kept.
        if (!pfieldRegex.IsMatch(this.GetEntity2().FullText))
        {
            return;
        }

        foreach (HandleEntry handle in this.GetReferences())
        {
            // Every reference that resolves to a dictionary is searched. Its entries are looked up
            // by handle, and only XRecordObject hits are kept, so dangling or other-typed handles
            // are skipped.
            if (file.FindByHandle(handle.GetHandle()) is CadDictionaryObject recordData)
            {
                var handles = new List<XRecordObject>();
                recordData.etyz.ForEach(e =>
                {
                    if (file.FindByHandle(e.GetHandle()) is XRecordObject entity)
                    {
                        handles.Add(entity);
                    }
                });
                foreach (var sheetset in handles)
                {
                    // The first XRecord whose value passes NestedSheetSet replaces Text, and that
                    // ends the search across all dictionaries.
                    if (this.NestedSheetSet(sheetset, out string result))
                    {
                        this.GetEntity2().Text = result;
                        return;
                    }
                }
            }
        }
    }

    private bool NestedSheetSet(XRecordObject sheetset, out string result)
    {
        CadCodeValue codeValue = default;
        result = string.Empty;
        // Only Cad001 values are appended, in record order; for example, Cad001 values "12" and
        // "5" give "125".
        foreach (CadCodeValue objextSubClass in sheetset.GetXRecord().Objects)
        {
            codeValue = objextSubClass;
            if (codeValue.Attribute != CadEntityAttribute.Cad001)
            {
                continue;
            }

            result += codeValue.GetStringValue();
        }

        // A candidate is accepted only when it no longer matches pfieldRegex and does match
        // numberRegex. A record without Cad001 values is tested as an empty string.
        return !pfieldRegex.IsMatch(result) && numberRegex.IsMatch(result);
    }
}
