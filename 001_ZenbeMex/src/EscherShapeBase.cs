/// <summary>
/// Holds per-shape formatting parts on top of a drawing style base. Run and Pen create an empty
/// default on first read, so they never return null. Image, Shape and Table instead fall back to
/// values from a LayoutContextFactory. That factory is built on first need from the current Font
/// and the owner's document context, then cached. Paragraph, Font and Items simply return what was
/// assigned. CloneSettings deep-copies each part that has been set and clears the cached context on
/// the copy.
/// </summary>
internal abstract class EscherShapeBase : DrawingStyleBase, IStyleSet, IPartialStyleSet {
    private LookupTable2<Extension> items;
    private DocumentModel run;
    private LineFormat pen;
    private ChoiceSetThirteen paragraph = ChoiceSetThirteen.None;
    private ServiceContainer font;
    private LayoutOptions3 image;
    private DocumentSettingsSet shape;
    /// <summary>
    /// Cache built once; a later Font assignment does not rebuild it, so fallbacks keep using the
    /// font present at first lookup.
    /// </summary>
    private LayoutContextFactory layoutContext;

    [global::System.Runtime.CompilerServices.SpecialName]
    public DocumentModel Run() {
        // Assigning null only resets the field, and the next read creates a fresh empty object.
        if (run == null) {
            run = new DocumentModel();
        }

        return run;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void Assign(DocumentModel value) {
        run = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public LineFormat Pen() {
        if (pen == null) {
            pen = new LineFormat();
        }

        return pen;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void Assign(LineFormat value) {
        pen = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public ChoiceSetThirteen Paragraph() {
        return paragraph;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void Assign(ChoiceSetThirteen value) {
        paragraph = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public LayoutOptions3 Image() {
        // The fallback is not stored in the field, so each call made while the field is null asks
        // the context again.
        if (image == null) {
            return GetLayoutContext().GetImage();
        }

        return image;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void Assign(LayoutOptions3 value) {
        image = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public DocumentSettingsSet Shape() {
        if (shape == null) {
            return GetLayoutContext().GetShape();
        }

        return shape;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void Assign(DocumentSettingsSet value) {
        shape = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override ContainerNode Table() {
        // Unlike Image and Shape, a non-null fallback is written into the inherited field and kept
        // for later reads. A null fallback is not stored and is retried on the next call.
        if (lineFormat == null && GetLayoutContext().GetTable() != null) {
            lineFormat = GetLayoutContext().GetTable();
        }

        return lineFormat;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override void Assign(ContainerNode value) {
        lineFormat = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public ServiceContainer Font() {
        return font;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void Assign(ServiceContainer value) {
        font = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public LookupTable2<Extension> Items() {
        return items;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void Assign(LookupTable2<Extension> value) {
        items = value;
    }

    /// <summary>
    /// Returns false here; derived classes may override it.
    /// </summary>
    internal virtual bool IsGroup() {
        return false;
    }

    internal override CloneableNode3 CloneSettings(bool isDeep, INodeReplacer replacer) {
        // The base clone supplies the new instance, which is then cast back to this type.
        EscherShapeBase copy = (EscherShapeBase)base.CloneSettings(isDeep, replacer);
        if (extraData != null) {
            copy.extraData = extraData.Clone();
        }

        if (run != null) {
            copy.Assign(run.Clone());
        }

        if (pen != null) {
            copy.Assign(pen.Clone());
        }

        if (font != null) {
            copy.Assign(font.Clone());
        }

        if (image != null) {
            copy.image = image.Copy();
        }

        if (shape != null) {
            copy.shape = shape.Clone();
        }

        // Cleared so the copy builds its own context from its own font and owner on first fallback
        // lookup.
        copy.layoutContext = null;
        if (items != null) {
            // Items is copied through CopyProperties rather than by sharing the same table
            // reference.
            copy.items = PropertyHolderBase.CopyProperties(items);
        }

        return copy;
    }

    private LayoutContextFactory GetLayoutContext() {
        if (layoutContext == null) {
            layoutContext = new LayoutContextFactory(Font(), GetOwner().GetDocumentContext());
        }

        return layoutContext;
    }
}
