/*
 * Holds row-level table formatting as a value object built on StyleRef2, with defaults read once
 * into static fields from TableProperties. Every setter calls ThrowIfHashed before writing, so
 * values are meant to be set before the object is hashed. Equals and HashCoreFields cover the same
 * properties, and Clone copies them through the setters into a fresh instance, with deep copies of
 * borders and shading.
 */
using System;
using System.ComponentModel;

internal sealed class CellFormatProps : StyleRef2
{
    /// <summary>
    /// Shared default instances: each new object points its borders and shading fields at these
    /// same objects until a setter replaces them, so Clone is the way to get copies of its own.
    /// </summary>
    private static readonly BorderCollection3 DefaultBorders = new BorderCollection3(null, true);
    private static readonly BorderCollection2 DefaultShading = BorderCollection2.Default;
    private static readonly ZenbeMex.Tables.TableAlignment DefaultRowAlignment = (ZenbeMex.Tables.TableAlignment)TableProperties.GetDefaultValue(4010);
    /// <summary>
    /// The indent read from the property table is passed through UnitConverter, so the stored
    /// default is in converted units, not the raw table value.
    /// </summary>
    private static readonly int DefaultLeftIndent = UnitConverter.ConvertUnits((int)TableProperties.GetDefaultValue(4340));
    private static readonly bool DefaultAllowBreakAcrossPages = (bool)TableProperties.GetDefaultValue(4360);
    private static readonly bool DefaultPreferredWidthFlag = (bool)TableProperties.GetDefaultValue(4040);
    private static readonly ZenbeMex.HeightRule DefaultHeightRule = ZenbeMex.HeightRule.AtLeast;
    [ZenbeMex.XAttr.DeepCloneField] private BorderCollection3 borders = DefaultBorders;
    [ZenbeMex.XAttr.DeepCloneField] private BorderCollection2 shading = DefaultShading;
    private ZenbeMex.Tables.TableAlignment rowAlignment = DefaultRowAlignment;
    private int leftIndent = DefaultLeftIndent;
    private bool allowBreakAcrossPages = DefaultAllowBreakAcrossPages;
    /// <summary>
    /// The boolean default picks the kind: true gives First and false gives None.
    /// </summary>
    private VerticalMergeType preferredWidthKind = DefaultPreferredWidthFlag ? VerticalMergeType.First : VerticalMergeType.None;
    private ZenbeMex.HeightRule heightRule = DefaultHeightRule;

    internal CellFormatProps(MappingCaches d) : base(d) 
    {
    }

    /// <summary>
    /// Cheap checks run first: reference identity, the base IsEqualTo test, then hash codes, and
    /// only then the cast and the property-by-property comparison.
    /// </summary>
    public override bool Equals(Object d)
    {
        if (d == this)
        {
            return true;
        }

        if (!this.IsEqualTo(d))
        {
            return false;
        }

        // Different hash codes already prove the objects unequal, so the property comparisons
        // below are skipped.
        if (GetHashCode() != d.GetHashCode())
        {
            return false;
        }

        CellFormatProps e = (CellFormatProps) d;
        if (this.RowHeightRule() == e.RowHeightRule())
        {
            if (this.Height().Equals(e.Height()) && this.PreferredWidthKind() == e.PreferredWidthKind() && this.AllowBreakAcrossPages() == e.AllowBreakAcrossPages())
            {
                if (this.LeftIndent().Equals(e.LeftIndent()))
                {
                    if (this.CellSpacing().Equals(e.CellSpacing()) && this.RowAlignment() == e.RowAlignment() && 
                        Object.Equals(this.Borders(), e.Borders()) && Object.Equals(this.Shading(), e.Shading()))
                    {
                        return this.HeadingFormat() == e.HeadingFormat();
                    }
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Feeds the properties that Equals compares into the base hash in a fixed order, with enums
    /// hashed as ints and the two collections through HashItem. A property added to one method must
    /// be added to the other, or equal objects could hash differently.
    /// </summary>
    protected override void HashCoreFields()
    {
        this.HashInt((int) this.RowHeightRule());
        this.HashInt(this.Height());
        this.HashInt((int) this.PreferredWidthKind());
        this.HashBool(this.AllowBreakAcrossPages());
        this.HashInt(this.LeftIndent());
        this.HashInt(this.CellSpacing());
        this.HashInt((int) this.RowAlignment());
        this.HashBool(this.HeadingFormat());
        this.HashItem<BorderCollection3>(this.Borders());
        this.HashItem<BorderCollection2>(this.Shading());
    }

    internal ZenbeMex.HeightRule RowHeightRule()
    {
        return heightRule;
    }

    internal void RowHeightRule(ZenbeMex.HeightRule d)
    {
        // The ThrowIfHashed guard comes before the write, and every setter in this class follows
        // the same pattern.
        ThrowIfHashed();
        heightRule = d;
    }

    internal int Height()
    {
        return height;
    }

    internal void Height(int d)
    {
        ThrowIfHashed();
        height = d;
    }

    internal bool UsesRelativeWidth()
    {
        // Returns true for the First and Previous kinds and false for None.
        return (this.PreferredWidthKind() == VerticalMergeType.First || this.PreferredWidthKind() == VerticalMergeType.Previous);
    }

    internal VerticalMergeType PreferredWidthKind()
    {
        return preferredWidthKind;
    }

    internal void PreferredWidthKind(VerticalMergeType d)
    {
        ThrowIfHashed();
        preferredWidthKind = d;
    }

    [DisplayName]
    internal bool AllowBreakAcrossPages()
    {
        return allowBreakAcrossPages;
    }

    internal void AllowBreakAcrossPages(bool d)
    {
        ThrowIfHashed();
        allowBreakAcrossPages = d;
    }


    internal int LeftIndent()
    {
        return leftIndent;
    }

    internal void LeftIndent(int d)
    {
        ThrowIfHashed();
        leftIndent = d;
    }

    internal int CellSpacing()
    {
        return cellSpacing;
    }

    internal void CellSpacing(int d)
    {
        ThrowIfHashed();
        cellSpacing = d;
    }

    internal ZenbeMex.Tables.TableAlignment RowAlignment()
    {
        return rowAlignment;
    }

    internal void RowAlignment(ZenbeMex.Tables.TableAlignment d)
    {
        ThrowIfHashed();
        rowAlignment = d;
    }

    [DisplayName]
    internal BorderCollection3 Borders()
    {
        // The field starts at the shared default, so this lazy path runs only after Borders(null).
        // The replacement is built from this object's source with false, while the default was
        // built with null and true, and this write skips ThrowIfHashed.
        if (borders == null)
        {
            borders = new BorderCollection3(GetSource(), false);
        }
        return borders;
    }

    internal void Borders(BorderCollection3 d)
    {
        ThrowIfHashed();
        borders = d;
    }

    [DisplayName]
    internal BorderCollection2 Shading()
    {
        if (shading == null)
        {
            // Same lazy path as Borders: a null set through the setter is replaced by a collection
            // built from this object's source.
            shading = new BorderCollection2(GetSource(), false);
        }
        return shading;
    }

    internal void Shading(BorderCollection2 d)
    {
        ThrowIfHashed();
        shading = d;
    }

    internal bool HeadingFormat()
    {
        return headingFormat;
    }

    internal void HeadingFormat(bool d)
    {
        ThrowIfHashed();
        headingFormat = d;
    }

    /// <summary>
    /// A null argument yields a default instance with a null source. Otherwise each property is
    /// copied through its setter, which works because the new object has not been hashed yet. The
    /// collections are cloned so the copy does not share them with the original.
    /// </summary>
    internal static CellFormatProps Clone(CellFormatProps d)
    {
        if (d == null)
        {
            return new CellFormatProps(null);
        }
        
        CellFormatProps e = new CellFormatProps(d.GetSource());
        e.RowHeightRule(d.RowHeightRule());
        e.Height(d.Height());
        e.PreferredWidthKind(d.PreferredWidthKind());
        e.AllowBreakAcrossPages(d.AllowBreakAcrossPages());
        e.LeftIndent(d.LeftIndent());
        e.CellSpacing(d.CellSpacing());
        e.RowAlignment(d.RowAlignment());
        e.HeadingFormat(d.HeadingFormat());
        e.Borders(BorderCollection3.Clone(d.Borders()));
        e.Shading(BorderCollection2.CloneShading(d.Shading()));

        return e;
    }
    
    /// <summary>
    /// These fields start at their type defaults (0 and false), unlike the fields above, which take
    /// table defaults.
    /// </summary>
    private int height;
    private bool headingFormat;
    
    private int cellSpacing;
}
