/*
 * Describes a positioned image for layout. The image data is a ComparableKey that holds the
 * bounds, size, raw bytes, resolutions, rotation and flip. Wrap, anchor, position, alternative
 * text, child shapes and lock state are plain fields set after construction. Each constructor
 * fills the image data, sets the layout from the bounds rectangle and its location, and passes a
 * position value to VerifyPositionHackValue.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Drawing;

internal sealed class PositionedShape : LayoutItem
{
    private WrapKind2 m_wrapType;

    private HorizontalPosition m_anchor;

    private float m_left;

    private float m_top;

    private string m_alternativeText;

    private readonly ComparableKey m_imageData;

    private IReadOnlyList<Inline2> m_childShapes;

    private bool m_isLocked;

    /// <summary>
    /// Resolutions default to 360 in both directions; the image starts unrotated and unflipped, and
    /// bounds.Size is used as the image size.
    /// </summary>
    public PositionedShape(byte[] bytes, RectangleF bounds, int posHack, int horizontalResolution = 360,
        int verticalResolution = 360)
    {
        ComparableKey imageInfo = new ComparableKey(bounds, bounds.Size, bytes, horizontalResolution, verticalResolution);
        imageInfo.SetRotation(0.0f);
        imageInfo.SetFlip(FlipOrientation.None);

        m_imageData = imageInfo;
        SetLayoutFrom(bounds);
        SetLayoutFrom(bounds.Location);
        VerifyPositionHackValue(posHack);
    }
    public PositionedShape(ComparableKey details, int posHack)
    {
        m_imageData = details;
        SetLayoutFrom(details.GetBounds());
        SetLayoutFrom(details.GetBounds().Location);
        VerifyPositionHackValue(posHack);
    }

    /// <summary>
    /// Resolution values of 0 from the resource are replaced with 1, rotation and flip are copied,
    /// and the node count is passed as the position value. Here the layout is set from the location
    /// before the rectangle, the reverse of the other constructors.
    /// </summary>
    public PositionedShape(Resource info)
    {
        VerifyPositionHackValue(info.GetNodesCount());

        ComparableKey imageInfo = new ComparableKey(new RectangleF(info.GetLocation(), info.GetSize()),
            info.GetImageSize(),
            info.GetOriginalImageData(),
            info.GetHorizontalResolution() == 0 ? 1 : info.GetHorizontalResolution(),
            info.GetVerticalResolution() == 0 ? 1 : info.GetVerticalResolution());
        imageInfo.SetRotation(info.GetRotation());
        imageInfo.SetFlip(info.GetFlip());

        m_imageData = imageInfo;
        SetLayoutFrom(info.GetBounds().Location);
        SetLayoutFrom(info.GetBounds());
    }

    public bool HasNoWrap()
    {
        return GetWrapType() == WrapKind2.None;
    }

    public WrapKind2 GetWrapType()
    {
        return m_wrapType;
    }

    public void SetWrapType(WrapKind2 value)
    {
        m_wrapType = value;
    }

    public HorizontalPosition GetAnchor()
    {
        return m_anchor;
    }

    public void SetAnchor(HorizontalPosition value)
    {
        m_anchor = value;
    }

    public float GetLeft()
    {
        return m_left;
    }

    public void SetLeft(float value)
    {
        m_left = value;
    }

    public float GetTop()
    {
        return m_top;
    }

    public void SetTop(float value)
    {
        m_top = value;
    }

    public string GetAlternativeText()
    {
        return m_alternativeText;
    }

    public void SetAlternativeText(string value)
    {
        m_alternativeText = value;
    }

    public ComparableKey GetImageData()
    {
        return m_imageData;
    }

    public IReadOnlyList<Inline2> GetChildShapes()
    {
        return m_childShapes;
    }

    public void SetChildShapes(IReadOnlyList<Inline2> value)
    {
        m_childShapes = value;
    }

    /// <summary>
    /// True only when the image data is null, which can happen through the ComparableKey
    /// constructor receiving null.
    /// </summary>
    public override bool IsLateSmartTag => this.GetImageData() == null;

    public bool IsLocked()
    {
        return m_isLocked;
    }

    public void SetLocked(bool value)
    {
        m_isLocked = value;
    }

    public override void Accept(UpdateContext visitor)
    {
        visitor.VisitImageDescriptor(this);
    }

    public override string ToString()
    {
        // Width and height are truncated to integers before formatting, so 12.9 by 4.2 becomes 12
        // and 4.
        return string.Format(StringTable.GetString(1246910276),
                             ((int)GetBounds().Width),
                             (int)(GetBounds().Height));
    }
}
