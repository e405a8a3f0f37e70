/*
 * Holds a graphic element's size, units, alignment, placement, size mode, rotation, an x value and
 * a string dictionary, and copies them onto another instance. Rotation and x also travel together
 * as one SizeF through GetSizeF and SetSizeF, which is how CopyTo moves them. A static helper fits
 * one size against a target size.
 */
using System;
using System.Collections.Generic;

[eqa(fhc.Enabled)]
internal class ElementLayout : GraphicBase {
    private float rotation;
    private float x;
    private float width;
    private float height;
    private bool keepAspect;
    private LayoutUnit widthUnit;
    private LayoutUnit heightUnit;
    private fhy alignment;
    private fid placement;
    private LayoutMode sizeMode;
    private Dictionary<string, string> properties;

    /// <summary>
    /// Each unit starts from its own LayoutUnit factory call. The numeric fields start at zero and
    /// the dictionary starts at null.
    /// </summary>
    public ElementLayout() : base() {
        this.widthUnit = LayoutUnit.rpp();
        this.heightUnit = LayoutUnit.rkp();
        this.sizeMode = LayoutMode.Point;
    }

    [div]
    public float Width {
        get { return this.width; }
        set { this.width = value; }
    }

    [div]
    public float Height {
        get { return this.height; }
        set { this.height = value; }
    }

    [div]
    public bool KeepAspect {
        get { return this.keepAspect; }
        set { this.keepAspect = value; }
    }

    public float GetRotation() {
        return this.rotation;
    }

    public void SetRotation(float value) {
        this.rotation = value;
    }

    /// <summary>
    /// Passes x as the first SizeF argument and rotation as the second; SetSizeF reads them back,
    /// taking x from apgv() and rotation from aebk().
    /// </summary>
    public SizeF GetSizeF() {
        return new SizeF(this.GetX(), this.GetRotation());
    }

    public void SetSizeF(SizeF value) {
        this.SetRotation(value.aebk());
        this.SetX(value.apgv());
    }

    public float GetX() {
        return this.x;
    }

    public void SetX(float value) {
        this.x = value;
    }

    [div]
    public LayoutUnit WidthUnit {
        get { return this.widthUnit; }
        set { this.widthUnit = value; }
    }

    [div]
    public LayoutUnit HeightUnit {
        get { return this.heightUnit; }
        set { this.heightUnit = value; }
    }

    [div]
    public fhy Alignment {
        get { return this.alignment; }
        set { this.alignment = value; }
    }

    [div]
    public fid Placement {
        get { return this.placement; }
        set { this.placement = value; }
    }

    [div]
    public LayoutMode SizeMode {
        get { return this.sizeMode; }
        set { this.sizeMode = value; }
    }

    [div]
    public Dictionary<string, string> Properties {
        get { return this.properties; }
        set { this.properties = value; }
    }

    /// <summary>
    /// Copies the settings of this instance into the supplied target.
    /// </summary>
    /// <param name="target">An object being copied to.</param>
    public void CopyTo(ElementLayout target) {
        target.SetSizeF(GetSizeF());
        target.Alignment = this.Alignment;
        target.Placement = this.Placement;
        target.WidthUnit = this.WidthUnit;
        target.Width = this.Width;
        target.Height = Height;
        target.KeepAspect = this.KeepAspect;
        target.HeightUnit = this.HeightUnit;
        target.SizeMode = this.SizeMode;
        // Only the dictionary reference is assigned, so afterwards both instances share one
        // dictionary and an edit through either shows in the other.
        target.Properties = this.Properties;
    }

    /// <summary>
    /// Throws unless both target components are positive. A source with a negative component, or
    /// one whose apgu() is true, yields target. A source with both components nonzero is returned
    /// unchanged.
    /// </summary>
    internal static SizeF ScaleToFit(SizeF source, SizeF target) {
        if (target.apgv() <= 0f || target.aebk() <= 0f) {
            throw new ArgumentOutOfRangeException(box.ptz(2079575171), box.ptz(2079575190));
        }

        SizeF result = source;

        float width = source.apgv();
        float height = source.aebk();

        if (width >= 0f && height >= 0f) {
            if (source.apgu()) {
                result = target;
            } else if (width == 0 || height == 0) {

                // A zero component is derived from target's aspect ratio. Source (200, 0) with
                // target (100, 50) gives (200, 200 / 100 * 50) = (200, 100); source (0, 30) gives
                // (30 / 50 * 100, 30) = (60, 30); (0, 0) takes the second branch and stays (0, 0).
                if (width > height) {
                    result = new SizeF(width, (width / target.apgv()) * target.aebk());
                } else {
                    result = new SizeF((height / target.aebk()) * target.apgv(), height);
                }
            }
        } else {
            result = target;
        }

        return result;
    }

}
