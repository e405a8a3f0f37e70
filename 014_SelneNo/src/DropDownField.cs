using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>Represents drawing combobox item.</summary>
[Serializable]
internal sealed class DropDownField : Annotation
{
    /// <summary>Item size.</summary>
    private SizeF m_oSize = SizeF.Empty;
    /// <summary>Combo box items.</summary>
    private List<string> m_oListItems;
    /// <summary>Default item.</summary>
    private int m_iDefaultItem;
    /// <summary>Shared default font.</summary>
    private static readonly FontSpec defaultFont = FontRegistry2.GetDefaultInstance().CreateFont(StringDecoder.DecodeString(312485419), 12f, System.Drawing.FontStyle.Regular);
    /// <summary>Current font.</summary>
    private FontSpec font = defaultFont;

    
    /// <summary>Draw item on graphics model.</summary>
    /// <param name="document">The visitor.</param>
    public override void __nd0648ff5de115ffec6462e08(ElementVisitor document)
    {
        // Hidden fields are never passed to the visitor.
        if (!this.IsDisplayed())
            return;
        document.VisitAnt(this);
    }

    
    /// <summary>Get or set current font.</summary>
    public FontSpec DefaultFont
    {
        get => font;
        set => font = value;
    }

    
    /// <summary>Gets or sets combobox item list.</summary>
    public List<string> Items
    {
        get => m_oListItems;
        set => m_oListItems = value;
    }

    
    /// <summary>Gets or sets current item value.</summary>
    public int Value
    {
        get => m_iDefaultItem;
        set => m_iDefaultItem = value;
    }

    
    /// <summary>Gets bounding box object.</summary>
    public override RectangleF BoundingBox
    {
        get
        {
            // An explicit Size takes precedence. The size is measured from the items only while
            // Size is empty.
            if (!this.m_oSize.IsEmpty)
                return new RectangleF(this.Origin, this.m_oSize);
            // Width and height both start at the font size in points, so no item can make the box
            // smaller than that.
            float val1 = this.DefaultFont.SizePoints;
            float width = this.DefaultFont.SizePoints;
            for (int index = 0; this.m_oListItems != null && index < this.m_oListItems.Count; ++index)
            {
                SizeF sizeF = this.DefaultFont.akku(this.m_oListItems[index]);
                if ((double) sizeF.Width > (double) val1)
                    val1 = sizeF.Width;
                if ((double) sizeF.Height > (double) width)
                    width = sizeF.Height;
            }
            // Width is the widest item plus 3.5 padding, e.g. a widest item of 40 gives 43.5.
            // Height is the tallest item, never below the font size.
            return new RectangleF(this.Origin, new SizeF(val1 + 3.5f, width));
        }
    }

    
    /// <summary>Gets or sets the size of the object.</summary>
    public SizeF Size
    {
        get => m_oSize;
        set => m_oSize = value;
    }

    /// <summary>Initializes a new drop-down field.</summary>
    /// <param name="pointF">A origin point of a object.</param>
    /// <param name="strName">A name of the object.</param>
    /// <param name="value">Combobox value.</param>
    /// <param name="items">Combo box item list.</param>
    public DropDownField(PointF pointF, string strName, List<string> items, int value)
        : base(new PointF(pointF.X - 1.75f, pointF.Y), strName)
    {
        // The origin given to the base is shifted left by 1.75, which is half of the 3.5 width
        // padding added in BoundingBox.
        this.m_oListItems = items;
        this.m_iDefaultItem = value;
    }

    /// <summary>Initializes a new empty drop-down field.</summary>
    public DropDownField()
    {
    }
}
