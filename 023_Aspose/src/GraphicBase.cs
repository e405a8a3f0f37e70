/*
 * Base for graphic elements. It holds fill, border, outline, layout, anchor, z order, visibility
 * and lock flags, content, a handle and an image source. SetSource first passes the old source to
 * ReleaseSource and, when the new one is a gbp, attaches a gdw buffer to it. ReleaseSource also
 * runs from ReleaseResources. Copy makes a shallow clone and then routes the source through
 * SetSource again.
 */
using System;

[eqa(fhc.Enabled)]
internal abstract class GraphicBase : BaseElement, IDocumentElement, ISerializable, System.ICloneable {
    private FillStyle fillStyle;
    private ImageSource source;
    private BorderStyle borderStyle;
    private ElementLayout layout;
    private string defaultFontName;
    private int zOrder;
    private Anchor anchor;
    private bool isVisible;
    private OutlineStyle outline;
    private bool isLocked;
    private ElementContent content;
    private bool isHidden;
    private ElementHandle handle;

    [axh]
    protected GraphicBase() {
        this.defaultFontName = System.Drawing.SystemFonts.DefaultFont.Name;
    }

    /// <summary>
    /// Only odw, the fill style and the border style come from other. The border style is read
    /// through the virtual getter, so an override on other decides it. Every other field keeps its
    /// default.
    /// </summary>
    protected GraphicBase(GraphicBase other) {
        this.defaultFontName = System.Drawing.SystemFonts.DefaultFont.Name;
        if (other == null) {
            throw new ArgumentNullException(box.ptz(2079575287));
        }

        this.odw = other.odw;
        this.fillStyle = other.fillStyle;
        this.borderStyle = other.GetBorderStyle();
    }

    protected GraphicBase(SourceDescriptor descriptor) {
        this.defaultFontName = System.Drawing.SystemFonts.DefaultFont.Name;
        if (descriptor == null) {
            throw new ArgumentNullException(box.ptz(2079575242));
        }

        this.fillStyle = descriptor.alft();
    }

    public bool GetVisible() {
        return this.isVisible;
    }

    public void SetVisible(bool value) {
        this.isVisible = value;
    }

    [div]
    public virtual OutlineStyle Outline {
        get {
            return this.outline;
        }
        set {
            this.outline = value;
        }
    }

    public ImageSource GetSource() {
        return this.source;
    }

    public void SetSource(ImageSource value) {
        // The outgoing source is released before the field is overwritten, because afterwards
        // nothing here refers to it.
        ReleaseSource(this.source);
        this.source = value;
        gbp streamSource = (object)this.source as gbp;
        if (streamSource != null) {
            gdw buffer = null;
            // If gdw.aepm accepts the gbp's apif() value, the buffer it returns is reused and
            // aepn() is called on it. Otherwise hji.aikb().aikc wraps that value in a new gdw.
            // Either buffer is then handed to the gbp through aego, cast to Stream.
            if (gdw.aepm((object)streamSource.apif(), out buffer)) {
                buffer.aepn();
            } else {
                buffer = hji.aikb().aikc(streamSource.apif());
            }

            streamSource.aego((System.IO.Stream)buffer);
        }
    }

    public virtual FillStyle GetFillStyle() {
        return this.fillStyle;
    }

    public virtual void SetFillStyle(FillStyle value) {
        this.fillStyle = value;
    }

    public virtual BorderStyle GetBorderStyle() {
        return this.borderStyle;
    }

    public virtual void SetBorderStyle(BorderStyle value) {
        this.borderStyle = value;
    }

    public ElementLayout GetLayout() {
        return this.layout;
    }

    public void SetLayout(ElementLayout value) {
        this.layout = value;
    }

    public int GetZOrder() {
        return this.zOrder;
    }

    public void SetZOrder(int value) {
        this.zOrder = value;
    }

    public Anchor GetAnchor() {
        return this.anchor;
    }

    public void SetAnchor(Anchor value) {
        this.anchor = value;
    }

    [div]
    public bool IsLocked {
        get {
            return this.isLocked;
        }
        set {
            this.isLocked = value;
        }
    }

    [div]
    public ElementContent Content {
        get {
            return this.content;
        }
        set {
            this.content = value;
        }
    }

    [div]
    internal bool IsHidden {
        get {
            return this.isHidden;
        }
        set {
            this.isHidden = value;
        }
    }

    internal ElementHandle GetHandle() {
        return this.handle;
    }

    internal void SetHandle(ElementHandle value) {
        this.handle = value;
    }

    /// <summary>
    /// Returns new instance of this class which clones all this class properties and their values.
    /// </summary>
    public virtual GraphicBase Copy() {
        // MemberwiseClone is shallow, so the copy starts out sharing every reference field. The
        // source field is cleared before SetSource so that its release step does not run on the
        // source this instance still holds.
        GraphicBase copy = this.MemberwiseClone() as GraphicBase;
        copy.source = null;
        copy.SetSource(this.source);
        return copy;
    }

    /// <summary>
    /// Returns new instance of this class which clones all this class properties and their values.
    /// </summary>
    object System.ICloneable.Clone() {
        return this.Copy();
    }

    internal ElementView CreateView(SourceDescriptor descriptor) {
        return ElementView.adzy(descriptor, this);
    }

    internal bool MatchesTypeName(TypeNameFilter filter) {
        // An ordinal prefix test on the runtime type's name: a PngImageSettings instance matches a
        // filter whose string form is Png, but not one whose string form is png.
        return GetType().Name.ToString().StartsWith(filter.ToString(), StringComparison.Ordinal);
    }

    protected override void ReleaseResources() {
        ReleaseSource(GetSource());
        base.ReleaseResources();
    }

    private void ReleaseSource(ImageSource value) {
        gbp streamSource = (object)value as gbp;
        // Only a gbp whose apif() is a gdw with a non-null aepk() is passed to hji.aikb().aikc;
        // null and other sources do nothing. ObjectDisposedException is swallowed, so an already
        // disposed stream does not stop a source replacement or a resource release.
        try {
            if (streamSource != null) {
                gdw buffer = (object)streamSource.apif() as gdw;
                if (buffer != null && buffer.aepk() != null) {
                    hji.aikb().aikc(buffer);
                }
            }
        } catch (ObjectDisposedException) {
        }
    }
}

[fox]
internal static class IntRangeIterators {
}

internal sealed class StringReaderHelpers {
}
