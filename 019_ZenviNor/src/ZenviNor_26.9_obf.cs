/*
 * Defines an immutable link description plus several small helpers used while reading and writing
 * CAD documents. LinkTarget records a link rectangle and where it leads: a named view, a
 * view-navigation jump, or a page number. Its equality and hash code are built from the same six
 * fields. Two reference handlers act on a DocumentReader3: one swaps its top string item for a
 * keyed text value, the other sets alternate polygon filling. MTextEntityWriter emits a multiline
 * text entity as code/value pairs in a fixed order, starting with the base entity fields and
 * ending with embedded object data.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using System;
using System.Data;

/// <summary>
/// The fields are set only in the constructors, so an instance never changes after it is built and
/// can serve as a stable dictionary key.
/// </summary>
[Serializable(), System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
internal sealed class LinkTarget
{
    /// <summary>
    /// Set to true when a view name had its leading character stripped. Navigation and page jumps
    /// also set it to true.
    /// </summary>
    private readonly bool isPrefixed;
    private readonly string target;
    private readonly LinkKind kind;
    private readonly CursorMode jump;
    private readonly int pageIndex;
    /// <summary>
    /// The Empty initializer is overwritten by every constructor.
    /// </summary>
    private readonly FloatRect bounds = FloatRect.Empty;

    /// <summary>
    /// Constructor for named view points.
    /// </summary>
    public LinkTarget(FloatRect location, string view)
    {
        bounds = location;
        // When PathUtility.IsLeadingFragment accepts the name, exactly one leading character is
        // dropped and the flag remembers this. Two names that differ only by that marker therefore
        // share a target but do not compare equal.
        if (PathUtility.IsLeadingFragment(view))
        {
            isPrefixed = true;
            target = view.Substring(1);
        }
        else
        {
            isPrefixed = false;
            target = view;
        }

        // A pageIndex of -1 marks that there is no page, and NoJump marks that this is not a
        // navigation jump.
        kind = LinkKind.Viewport;
        jump = CursorMode.NoJump;
        pageIndex = -1;
    }

    /// <summary>
    /// Constructor for view navigation jumps.
    /// </summary>
    public LinkTarget(FloatRect location, CursorMode viewNav)
    {
        // The target stays null here. Equality and hashing tolerate this through string.Equals and
        // the zero hash substitute.
        kind = LinkKind.ViewNav;
        jump = viewNav;
        bounds = location;
        isPrefixed = true;
        pageIndex = -1;
    }

    /// <summary>
    /// Constructor for page jumps.
    /// </summary>
    public LinkTarget(FloatRect location, int page)
    {
        // Page jumps reuse the ViewNav kind and are told apart by the PageNum jump and the page
        // value. The page value is not range-checked.
        kind = LinkKind.ViewNav;
        jump = CursorMode.PageNum;
        bounds = location;
        isPrefixed = true;
        pageIndex = page;
    }

    /// <summary>
    /// True if this item is equal to the provided item.
    /// </summary>
    protected bool MatchesTarget(LinkTarget other)
    {
        // Compares every field. It needs a non-null argument, which AreEqual and Equals ensure
        // before calling it. string.Equals is ordinal and treats two null targets as equal.
        return bounds.Equals(other.bounds) && isPrefixed.Equals(other.isPrefixed) && string.Equals(target, other.target) && kind == other.kind && jump == other.jump && pageIndex == other.pageIndex;
    }

    /// <summary>
    /// Returns if the objects are equal.
    /// </summary>
    public static bool AreEqual(LinkTarget left, LinkTarget right)
    {
        // LinkTarget declares no == operator, so this is a reference comparison. It returns true
        // both for the same instance and when both arguments are null.
        if (left == right)
        {
            return true;
        }
        else if ((object)left == null && (object)right == null)
        {
            return true;
        }
        else if ((object)left == null || (object)right == null)
        {
            return false;
        }

        return left.MatchesTarget(right);
    }

    /// <summary>
    /// True if this item is equal to the provided item.
    /// </summary>
    public override bool Equals(object obj)
    {
        if ((object)obj == null)
        {
            return false;
        }
        else if ((object)this == obj)
        {
            return true;
        }
        else if (obj.GetType() != GetType())
        {
            return false;
        }

        return MatchesTarget((LinkTarget)obj);
    }

    /// <summary>
    /// Gets the hashcode of the item.
    /// </summary>
    public override int GetHashCode()
    {
        // Fields are folded in the same order MatchesTarget compares them, multiplying by 397 and
        // XOR-ing each field in. Equal targets therefore get equal hashes. Large products simply
        // wrap in the default unchecked context.
        int boundsHash = bounds.GetHashCode() * 397;
        bool prefixed = isPrefixed;
        int combined = (boundsHash ^ prefixed.GetHashCode()) * 397;
        // A null target contributes 0, for example in navigation and page jumps.
        int targetHash = target != null ? target.GetHashCode() : 0;
        return ((((combined ^ targetHash) * 397 ^ (int)kind) * 397 ^ (int)jump) * 397 ^ pageIndex);
    }

    /// <summary>
    /// Gets the location of the item.
    /// </summary>
    public FloatRect GetBounds()
    {
        return bounds;
    }

    /// <summary>
    /// Gets the prefix flag of the item.
    /// </summary>
    public bool IsPrefixed()
    {
        return isPrefixed;
    }

    /// <summary>
    /// Gets the view name.
    /// </summary>
    public string GetTarget()
    {
        return target;
    }

    /// <summary>
    /// Gets the type of jump.
    /// </summary>
    public LinkKind GetKind()
    {
        return kind;
    }

    /// <summary>
    /// Gets the view navigation jump type.
    /// </summary>
    public CursorMode GetJump()
    {
        return jump;
    }

    /// <summary>
    /// Gets the page number to jump to.
    /// </summary>
    public int GetPageIndex()
    {
        // Returns -1 for objects built by the view-name and navigation constructors.
        return pageIndex;
    }
}
internal sealed class HexByteDecoder : NamedReference
{
    private sealed class HexStringReader
    {
        public string hexText;

        internal byte ReadHexByte(int offset)
        {
            // Parses the two characters at offset as base 16: for text "0aFF" and offset 2, "FF"
            // yields 255. A non-hex character makes Convert.ToByte throw, and fewer than two
            // remaining characters makes Substring throw.
            return Convert.ToByte(hexText.Substring(offset, 2), 16);
        }
    }

    [Serializable]
    private sealed class EvenChecker
    {
        /// <summary>
        /// This delegate slot is not assigned anywhere in this class.
        /// </summary>
        public static Converter2<int, bool> EvenTest;
        public static readonly EvenChecker Instance = new EvenChecker();

        internal bool IsEven(int value)
        {
            // Tests only the lowest bit, so negative values work too: -4 gives true and -3 gives
            // false.
            return (value & 1) == 0;
        }
    }
}
internal sealed class EntityCopier : NamedReference
{
    /// <summary>
    /// Replaces the top string value with a keyed copy.
    /// </summary>
    /// <param name="entity">The entity.</param>
    internal override void Accept(DocumentReader3 entity)
    {
        // A null reader or an empty item stack is ignored without any change.
        if (entity == null)
        {
            return;
        }

        if (entity.GetItemCount() < 1)
        {
            return;
        }

        // The item is popped before its type is checked. A non-string top item is therefore
        // already removed when the exception below is thrown.
        var value = entity.PopItem() as StringValue2;
        if (value == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923436346));
        }

        // The replacement is built from the popped string's value and keeps its type info. On
        // success the stack depth is unchanged.
        TypedValue copy = new TextValueKey(value.__nd9db8805a2dcea854efec32a());
        copy.SetTypeInfo(value.GetTypeInfo());
        entity.PushItem(copy);
    }
}
internal sealed class AlternateModeSetter : NamedReference
{
    /// <summary>
    /// Applies the alternate fill mode.
    /// </summary>
    /// <param name="entity">The entity.</param>
    internal override void Accept(DocumentReader3 entity)
    {
        if (entity == null)
        {
            return;
        }

        if (entity is DocumentReader3 reader)
        {
            // Sets the reader's context to the Alternate fill mode.
            reader.ApplyToContext(PolygonFillMode.Alternate);
        }
    }
}
internal sealed class MTextEntityWriter : EntityWriterBase2
{
    /// <summary>
    /// Saves the entity.
    /// </summary>
    protected override void WriteCommonFields(CadEntityBase cadObject, CadFileWriter dxfWriter)
    {
        string element;
        var cadMtext = (CadMText)cadObject;
        // The base class writes the shared entity fields first. The pairs below are emitted in
        // exactly the order of these calls.
        base.WriteCommonFields(cadObject, dxfWriter);
        dxfWriter.WriteAttribute(100, ResourceStrings2.GetString(-923318949));

        // The point is written as three codes, one for each of x, y and z.
        dxfWriter.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cadMtext.InsertionPoint);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, cadMtext.ExtrusionDirection);

        dxfWriter.WriteAttribute(CadEntityAttribute.Cad040, cadMtext.InitialTextHeight, false);
        dxfWriter.WriteAttribute(CadEntityAttribute.Cad041, cadMtext.ReferenceRectangleWidth, false);

        dxfWriter.WriteAttribute(CadEntityAttribute.Cad050, cadMtext.RotationAngleRad, false);

        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad046, cadMtext.DefinedAnnotationHeight);
        dxfWriter.WriteAttribute(CadEntityAttribute.Cad071, cadMtext.gkay);
        dxfWriter.WriteAttribute(CadEntityAttribute.Cad072, cadMtext.gkba);
        // Any additional text chunks are written under code 3 before the main text under code 1,
        // so they precede it in the output.
        foreach (var t in cadMtext.AdditionalTextList)
        {
            element = t;

            dxfWriter.WriteAttribute(CadEntityAttribute.Cad003, element);
        }

        // The main text passes through WriteText so that its symbol substitutions run before it is
        // written.
        WriteText(dxfWriter, cadMtext.Text);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad007, cadMtext.fpnd);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, cadMtext.DirectionVector);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad042, cadMtext.HorizontalWidth);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad043, cadMtext.VerticalHeight);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad073, cadMtext.gkbb);
        // NaN serves as the not-set marker, so this value is written only when it holds a real
        // number.
        if (!double.IsNaN(cadMtext.fpne))
        {
            dxfWriter.WriteAttribute(CadEntityAttribute.Cad044, cadMtext.fpne, false);
        }

        dxfWriter.WriteAttribute(CadEntityAttribute.Cad090, cadMtext.gkaz);

        // Save background fill color properties
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad420, cadMtext.BackgroundColorRgb420);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad421, cadMtext.BackgroundColorRgb421);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad422, cadMtext.BackgroundColorRgb422);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad423, cadMtext.BackgroundColorRgb423);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad424, cadMtext.BackgroundColorRgb424);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad425, cadMtext.BackgroundColorRgb425);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad426, cadMtext.BackgroundColorRgb426);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad427, cadMtext.BackgroundColorRgb427);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad428, cadMtext.BackgroundColorRgb428);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad429, cadMtext.BackgroundColorRgb429);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad430, cadMtext.BackgroundColorName430);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad431, cadMtext.BackgroundColorName431);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad432, cadMtext.BackgroundColorName432);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad433, cadMtext.BackgroundColorName433);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad434, cadMtext.BackgroundColorName434);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad435, cadMtext.BackgroundColorName435);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad436, cadMtext.BackgroundColorName436);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad437, cadMtext.BackgroundColorName437);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad438, cadMtext.BackgroundColorName438);
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad439, cadMtext.BackgroundColorName439);

        // Only the value 1 is written. Any other value, including 0 or 2, leaves code 63 out.
        if (cadMtext.fpnf == 1)
        {
            dxfWriter.WriteAttribute(CadEntityAttribute.Cad063, cadMtext.fpnf);
        }

        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad045, cadMtext.FillBoxScale);        // Text background scale factor
        dxfWriter.WriteOptionalAttribute(CadEntityAttribute.Cad441, cadMtext.BackgroundTransparency);  // Background transparency (DXF 441)

        //#57891 Column Type, Flow,Height,Width,Gutter 
        if (cadMtext.ColumnType != 0)
        {
            // The five column fields are written together, and only when ColumnType is non-zero. A
            // value of 0 skips the whole group.
            dxfWriter.WriteAttribute(CadEntityAttribute.Cad075, cadMtext.ColumnType);
            dxfWriter.WriteAttribute(CadEntityAttribute.Cad078, cadMtext.ColumnFlow);
            dxfWriter.WriteAttribute(CadEntityAttribute.Cad079, cadMtext.ColumnAutoHeight);
            dxfWriter.WriteAttribute(CadEntityAttribute.Cad048, cadMtext.ColumnWidth, false);
            dxfWriter.WriteAttribute(CadEntityAttribute.Cad049, cadMtext.ColumnGutter, false);
        }

        // Embedded object data is written last, after every text, background and column code.
        WriteEmbeddedObjects(cadMtext.EmbeddedObjectsContainer, dxfWriter);

    }
    // Re #65021 - Encode and MTEXT symbols
    private void WriteText(CadFileWriter dxfWriter, string text)
    {
        // Two different resource strings are both replaced by the same replacement string, in this
        // order. A null text would throw from Replace before anything is written.
        text = text.Replace(ResourceStrings2.GetString(-923318997), ResourceStrings2.GetString(-923318990));
        text = text.Replace(ResourceStrings2.GetString(-923330412), ResourceStrings2.GetString(-923318990));
        dxfWriter.WriteAttribute(CadEntityAttribute.Cad001, text);
    }

    private void WriteEmbeddedObjects(CadEmbeddedObjectContainer cadEmbeddedObjectsContainer, CadFileWriter dxfWriter)
    {
        // For each embedded object, a code 101 marker string is written first, followed by its
        // DataList pairs in list order. An empty list writes nothing.
        if (cadEmbeddedObjectsContainer.EmbeddedObjects.Count > 0)
        {
            foreach (var cadEmbeddedObject in cadEmbeddedObjectsContainer.EmbeddedObjects)
            {
                dxfWriter.WriteAttribute(CadEntityAttribute.Cad101, ResourceStrings2.GetString(-923318983));
                foreach (var cadCodeValue in cadEmbeddedObject.DataList)
                {
                    dxfWriter.WriteAttribute(cadCodeValue.Attribute, cadCodeValue.Value);
                }
            }
        }
    }
}
