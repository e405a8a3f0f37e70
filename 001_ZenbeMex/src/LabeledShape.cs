/*
 * Element that keeps a field path, a flag for whether that path was given in prefixed form, a
 * source string, a label string and a settable integer index. The public constructor takes the
 * prefix off the path. Clone goes through the private constructor, so the stored path is copied as
 * it is and not parsed a second time.
 */
using System.Drawing;

/// <summary>
/// Element holding a path, a source and a label.
/// </summary>
internal sealed class LabeledShape : ParentElement
{
    private readonly string mConverterFormat;
    /// <summary>
    /// This is the only mutable field, and Clone does not copy it, so a clone starts with index 0.
    /// </summary>
    private int mMailMerge;
    private readonly bool mMappedStyle;
    private readonly string mMappedFieldName;
    private readonly string mNameFormat;

    public LabeledShape(RectangleF frame, string fieldName, string nameFormat, string format) : base(frame)
    {
        // When UrlHelper.IsPrefixed accepts the name, its first character is dropped and the rest
        // is trimmed before it is stored.
        if (UrlHelper.IsPrefixed(fieldName))
        {
            mMappedStyle = true;
            mMappedFieldName = ObjectRecord.Trim(fieldName.Substring(1));
        }
        else
        {
            mMappedStyle = false;
            mMappedFieldName = fieldName;
        }
         
        mNameFormat = nameFormat;
        mConverterFormat = format;
    }

    private LabeledShape(RectangleF frame, bool mappedstyle, string fieldname, string nameformat, string format) : base(frame)
    {
        mMappedStyle = mappedstyle;
        mMappedFieldName = fieldname;
        mNameFormat = nameformat;
        mConverterFormat = format;
    }

    /// <summary>
    /// Duplicates the element.
    /// </summary>
    public override ParentElement Clone()
    {
        // The frame and z-order come from this element. The last argument is the label, which is
        // the value the public constructor stored from its format parameter.
        LabeledShape f = new LabeledShape(FieldFrame(), mMappedStyle, mMappedFieldName, mNameFormat, GetLabel());
        f.SetZOrder(GetZOrder());
        return f;
    }

    public bool GetIsExternal() => mMappedStyle;

    public string GetPath() => mMappedFieldName;

    public string GetSource() => mNameFormat;

    public string GetLabel() => mConverterFormat;

    public int GetIndex() => mMailMerge;

    public void SetIndex(int merge) => mMailMerge = merge;

    public override ElementKind Kind => ElementKind.Default;
}
