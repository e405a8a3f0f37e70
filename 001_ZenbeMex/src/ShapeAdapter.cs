/*
 * Exposes positioning, size, rotation, alt text, crop, bevel, picture outline, soft edge, glow,
 * shadow and text-box settings of a shape. It reads and writes either the keyed attribute store of
 * the attached shape node cnvi (ferj reads, feri writes) or sub-objects reached by casting this
 * instance to GroupShape2, CachedFlagNode, ChildSink and similar types. Many members branch on
 * cnvi.IsTopLevel. Top-level shapes keep their values in numbered attributes, while nested shapes
 * keep them in the atox object of mShapeData, and the setters also write the attribute. Other
 * members branch on ResolveKind: text-body settings apply only to TextBox and Shape, and outline,
 * effect and bevel values apply only to Picture. SetShape must run before most members, because
 * they dereference cnvi without a null check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// The base class that maps shape positioning, size, effects and text box settings onto the document model.
/// </summary>
internal abstract class ShapeAdapter : ShapeFormatBase, ChartElement
{
    #region Fields

    /// <summary>
    /// Only GetStoryContext and SetStoryContext read and write this; nothing else in the class uses
    /// it.
    /// </summary>
    private RecordBase mStoryContext;
    /// <summary>
    /// For nested shapes, its atox object holds the title, description, link target and lock state.
    /// CloneShape replaces it on the copy with the result of atou.
    /// </summary>
    private ChildNodeWrapper mShapeData;
    /// <summary>
    /// Returned by IsLocked and set by SetLocked; no other member here reads it.
    /// </summary>
    private bool mLocked;
    /// <summary>
    /// Created lazily by the Geometry getter through CreateGeometry. CloneShape gives the copy its
    /// own Clone of this transform.
    /// </summary>
    protected ShapeTransform2 geometry;
    /// <summary>
    /// CloneShape stores the result of BaseEntity.cqbd on the copy instead of the reference that
    /// MemberwiseClone copied.
    /// </summary>
    private StringKeyedDictionary<DocumentEntry> mEffectList;
    /// <summary>
    /// Holds the entry that carries the decorative flag and is created on first SetDecorative.
    /// MemberwiseClone copies only the reference, so a clone shares this dictionary.
    /// </summary>
    private StringKeyedDictionary<DocumentEntry> mAltEffectList;
    /// <summary>
    /// Built once by GetAdjustments and cached; no member shown here rebuilds or clears it.
    /// </summary>
    private AdjustmentCollection mAdjustments;

    #endregion

    /// <summary>
    /// The returned kind decides which branches apply: Picture enables outline, effect and bevel
    /// access, TextBox and Shape enable text-body access, and group-like kinds make GetShapeType
    /// return Group.
    /// </summary>
    internal abstract CellState2 ResolveKind();

    protected ShapeAdapter()
    {
    }

    #region Helper methods

    /// <summary>
    /// Attaches the shape node.
    /// </summary>
    internal void SetShape(ShapeBase shape)
    {
        // Assigns the inherited cnvi field, which almost every other member dereferences.
        cnvi = shape;
    }

    /// <summary>
    /// Copies the transform values into the attributes of a nested shape.
    /// </summary>
    protected void SyncGeometry(ShapeTransform2 transform)
    {
        // Only nested shapes receive the copy. Keys 4129 to 4132 get X, Y, width and height in
        // that order, and top-level shapes are left untouched.
        if (cnvi != null && !cnvi.IsTopLevel)
        {
            ShapeAttributes attrs = cnvi.fevz();
            attrs.eekw(4129, (object)transform.GetX());
            attrs.eekw(4130, (object)transform.GetY());
            attrs.eekw(4131, (object)transform.GetWidth());
            attrs.eekw(4132, (object)transform.GetHeight());
        }
    }

    internal override void SetHorizontalPosition(double value, bool flag)
    {
        // The computed result is stored raw under 4131 and converted by dosw under 260. It then
        // becomes the Geometry width after adym.
        double result = ShapePositionCalculator.away(cnvi, value, flag, StringTable.cgza(1247139337));
        cnvi.feri(4131, (object)result);
        cnvi.feri(260, (object)(double)UnitConverter4.dosw(result));
        // Top-level shapes put the dosw-converted value into Geometry, while nested shapes put the
        // raw result there, so Geometry's units depend on the shape level.
        if (GetShape().IsTopLevel)
            result = UnitConverter4.dosw(result);
        Geometry.SetWidth((double)MathUtil.adym(result));
    }

    internal override void SetVerticalPosition(double value, bool flag)
    {
        // Mirrors SetHorizontalPosition, but writes attributes 4132 and 261 and sets the Geometry
        // height.
        double result = ShapePositionCalculator.away(cnvi, value, flag, StringTable.cgza(1247139313));
        cnvi.feri(4132, (object)result);
        cnvi.feri(261, (object)(double)UnitConverter4.dosw(result));
        if (GetShape().IsTopLevel)
            result = UnitConverter4.dosw(result);
        Geometry.SetHeight((double)MathUtil.adym(result));
    }

    internal override void SetWidthValue(int value)
    {
        // The value is applied only when Geometry is a DefaultShape; for any other transform type
        // the call does nothing.
        DefaultShape shape = Geometry as DefaultShape;
        if (shape != null)
            shape.aobs((double)value);
    }

    internal override void SetHeightValue(int value)
    {
        // Same rule as SetWidthValue: the value is ignored unless Geometry is a DefaultShape.
        DefaultShape shape = Geometry as DefaultShape;
        if (shape != null)
            shape.aobx((double)value);
    }

    internal override void ClearShadows()
    {
        // Does nothing unless this instance is a ChildSink that already has an effect container.
        ChildSink sink = (object)this as ChildSink;
        if (sink != null && sink.agnl() != null)
        {
            sink.agnl().ctov(EffectKindEnum.OuterShadow);
            sink.agnl().ctov(EffectKindEnum.InnerShadow);
            sink.agnl().ctov(EffectKindEnum.PresetShadow);
            // When removing the three shadow kinds leaves the container with zero entries, the
            // container is detached by passing null, so no empty container stays behind.
            if (sink.agnl().ctoy() == 0)
                sink.agne((Element2)null);
        }
    }

    protected virtual void CreateGeometry()
    {
        // Overriding this lets a subclass create a DefaultShape, which the size and position
        // members test for. The base version creates a plain ShapeTransform2.
        geometry = new ShapeTransform2();
    }

    internal virtual bool CanHaveText()
    {
        return true;
    }

    internal virtual ShapeAdapter CloneShape(bool deep, INodeObserver observer)
    {
        // MemberwiseClone copies every field by reference, including cnvi, mAltEffectList and
        // mAdjustments. The following steps replace only the shape data, the geometry and the
        // effect list on the copy.
        ShapeAdapter cloned = (ShapeAdapter)MemberwiseClone();

        if (mShapeData != null)
            cloned.SetShapeData(mShapeData.atou());

        if (geometry != null)
            cloned.geometry = geometry.Clone();

        cloned.mEffectList = BaseEntity.cqbd(mEffectList);

        return cloned;
    }

    private bool HasTextBody()
    {
        CellState2 kind = ResolveKind();
        // Only these two kinds carry a text body; every crop, fill-hidden and text-layout member
        // checks this first.
        return kind == CellState2.TextBox || kind == CellState2.Shape;
    }

    private GroupShape2 EnsureTextBodyFormat()
    {
        // The cast throws InvalidCastException when this instance is not a GroupShape2. A missing
        // ShapeFormat3 is created so that the setters that follow always have an object to write
        // into.
        GroupShape2 group = (GroupShape2)(object)this;
        if (group.agyk() == null)
            group.agyl(new ShapeFormat3());
        return group;
    }

    private double GetCropValue(int side)
    {
        // Returns 0 for shapes without a text body and for any side code other than 129 to 132.
        // Stored values are converted by dosx on the way out.
        if (HasTextBody())
        {
            ChartDefaults defaults = ((GroupShape2)(object)this).agym();
            switch (side)
            {
                case 129:
                    return UnitConverter4.dosx(defaults.bxlw());
                case 130:
                    return UnitConverter4.dosx(defaults.bxlu());
                case 131:
                    return UnitConverter4.dosx(defaults.bxlv());
                case 132:
                    return UnitConverter4.dosx(defaults.bxlt());
            }
        }
        return 0d;
    }

    private void SetCropValue(int side, double value)
    {
        if (!HasTextBody())
            return;

        // The double is converted by dosw to an int before storage. Shapes without a text body are
        // left unchanged.
        int converted = UnitConverter4.dosw(value);
        GroupShape2 group = EnsureTextBodyFormat();
        switch (side)
        {
            case 129:
                group.agym().bxlp(converted);
                break;
            case 130:
                group.agym().bxln(converted);
                break;
            case 131:
                group.agym().bxlo(converted);
                break;
            case 132:
                group.agym().bxlm(converted);
                break;
        }
    }

    private double GetPictureLineValue(int key)
    {
        // Uses the first Outline element found. The result is 0.5 when the shape is not a picture,
        // when no outline exists, or when key is neither 264 nor 265.
        if (ResolveKind() == CellState2.Picture)
        {
            ObjectNode node = ((CachedFlagNode)(object)this).GetTarget().fajm();
            if (node.cejz().Count > 0)
            {
                foreach (LayoutElement item in node.cejz())
                {
                    if (item.zwq() == NodeKind6.Outline)
                    {
                        if (key == 264)
                            return ((cdh)item).aosc();
                        if (key == 265)
                            return ((cdh)item).aosb();
                    }
                }
            }
        }
        return 0.5;
    }

    private void SetPictureLineValue(int key, double value)
    {
        if (ResolveKind() != CellState2.Picture)
            return;

        ChildNode4 target = ((CachedFlagNode)(object)this).GetTarget();
        if (target == null)
            return;

        // Reuses the first Outline element. If none exists, a new one is appended, so later reads
        // find it.
        ObjectNode node = target.fajm();
        cdh line = null;
        for (int i = 0; i < node.cejz().Count; i++)
        {
            if (node.cejz()[i].zwq() == NodeKind6.Outline)
            {
                line = (cdh)node.cejz()[i];
                break;
            }
        }

        if (line == null)
        {
            line = new cdh();
            node.cejz().Add((LayoutElement)line);
        }

        if (key == 264)
            line.aosc(value);
        else if (key == 265)
            line.aosb(value);
    }

    private bool HasPictureEffect(NodeKind6 kind)
    {
        // True as soon as any element of the requested kind exists in the picture's element list.
        if (ResolveKind() == CellState2.Picture)
        {
            ObjectNode node = ((CachedFlagNode)(object)this).GetTarget().fajm();
            if (node.cejz().Count > 0)
            {
                foreach (LayoutElement item in node.cejz())
                {
                    if (item.zwq() == kind)
                        return true;
                }
            }
        }
        return false;
    }

    private void SetPictureEffect(NodeKind6 kind, bool enabled)
    {
        if (ResolveKind() != CellState2.Picture)
            return;

        ChildNode4 target = ((CachedFlagNode)(object)this).GetTarget();
        if (target == null)
            return;

        IList<LayoutElement> items = target.fajm().cejz();
        // Enabling appends a new element on every call without looking for an existing one. Only
        // SoftEdge (amount 0.5) and Glow produce an element; other kinds add nothing.
        if (enabled)
        {
            LayoutElement effect = null;
            if (kind == NodeKind6.SoftEdge)
            {
                ScalarNode softEdge = new ScalarNode();
                softEdge.SetAmount(0.5);
                effect = softEdge;
            }
            else if (kind == NodeKind6.Glow)
            {
                effect = new rpy();
            }

            if (effect != null)
                items.Add(effect);
        }
        else
        {
            // Disabling removes only the first matching element, so if several were added, the
            // rest remain.
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].zwq() == kind)
                {
                    items.RemoveAt(i);
                    return;
                }
            }
        }
    }

    private double GetBevelValue(int key)
    {
        // Picture shapes read the bevel object and round the result to five decimals; all other
        // kinds, and unknown keys, give 0.
        if (ResolveKind() == CellState2.Picture)
        {
            eio bevel = ((CachedFlagNode)(object)this).GetTarget().fajo();
            switch (key)
            {
                case 256:
                    return RoundValue(bevel.aykv());
                case 257:
                    return RoundValue(bevel.ayku());
                case 258:
                    return RoundValue(bevel.aykw());
                case 259:
                    return RoundValue(bevel.aykx());
            }
        }
        return 0d;
    }

    private void SetBevelValue(int key, double value)
    {
        // GetBevelTarget returns null for non-picture shapes, which turns the setter into a no-op
        // for them.
        eio bevel = GetBevelTarget();
        if (bevel == null)
            return;

        switch (key)
        {
            case 256:
                bevel.ayku(RoundValue(value));
                break;
            case 257:
                bevel.aykt(RoundValue(value));
                break;
            case 258:
                bevel.aykv(RoundValue(value));
                break;
            case 259:
                bevel.aykw(RoundValue(value));
                break;
        }
    }

    private eio GetBevelTarget()
    {
        if (ResolveKind() != CellState2.Picture)
            return null;
        return ((CachedFlagNode)(object)this).GetTarget().fajo();
    }

    private static double RoundValue(double value)
    {
        // Rounds to five decimals with midpoints going away from zero, for example 2.1234567
        // becomes 2.12346.
        return Math.Round(value, 5, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Stores the extent that the effects add around the rotated shape.
    /// </summary>
    private void UpdateEffectExtent(double rotation)
    {
        // The angle is first normalized by adyh, and the rotated bounds are taken for that angle.
        double angle = MathUtil.adyh(rotation);
        RectangleF rotatedBounds = cnvi.ferj(angle);
        // The delta is measured against the current cnvi.Rotation, so the effect bounds are turned
        // only by the change in angle.
        float delta = (float)angle - (float)cnvi.Rotation;
        RectangleF effectBounds = GeometryHelper2.RotateRectangleBounds(cnvi.BoundsWithEffects, delta);

        // Each side stores how far the effects reach past the rotated bounds. For example, a
        // rotated left edge of 10 and an effect left edge of 4 give 6 before dose conversion. The
        // cast truncates toward zero, and Max clamps sides where the effects lie inside the shape
        // to 0.
        int left = UnitConverter4.dose(Math.Max((int)(rotatedBounds.Left - effectBounds.Left), 0));
        int top = UnitConverter4.dose(Math.Max((int)(rotatedBounds.Top - effectBounds.Top), 0));
        int right = UnitConverter4.dose(Math.Max((int)(effectBounds.Right - rotatedBounds.Right), 0));
        int bottom = UnitConverter4.dose(Math.Max((int)(effectBounds.Bottom - rotatedBounds.Bottom), 0));

        cnvi.feri(4143, (object)left);
        cnvi.feri(4144, (object)top);
        cnvi.feri(4145, (object)right);
        cnvi.feri(4146, (object)bottom);
    }

    private AdjustmentCollection CreateAdjustments()
    {
        AdjustmentCollection adjustments = new AdjustmentCollection();
        // Walks the inputs of the shape's geometry definition and builds one Adjustment per
        // accepted input.
        InputSet inputs = GetShape().fexf().agng().eehg();
        foreach (FormatState2 state in inputs.GetInputs())
        {
            NamedValueField field = (object)state.GetFont() as NamedValueField;
            // Each input's font must be a NamedValueField, and the guard checks this before the
            // field's expression is parsed.
            ArgumentGuard.byjl((object)field, StringTable.cgza(1247251372));
            string name = state.GetName();
            int value = FormatHelper.ParseIntOrMin(field.GetExpression());
            // While the input set has pending changes, locked inputs are skipped; with nothing
            // pending, every input is included.
            if (!inputs.HasPending() || !state.IsLocked())
                adjustments.fdim(new Adjustment(name, value, field, cnvi));
        }
        return adjustments;
    }

    private bool TryApplyShadow(EffectKindEnum kind, ShadowType shadowType)
    {
        ChildSink sink = (object)this as ChildSink;
        if (sink == null)
            return false;

        // Reuses an existing effect of the requested kind or creates one through dlvl.
        bool hasEffects = sink.agnl() != null;
        ItemBase2 effect = null;
        if (hasEffects)
            effect = sink.agnl()[kind];

        bool exists = effect != null;
        if (!exists)
            effect = ItemBase2.dlvl(kind);

        // If the effect rejects the shadow type, the method returns false before any container is
        // attached or any effect is added, so a failed attempt leaves the sink unchanged.
        if (!effect.aduk(shadowType))
            return false;

        // The container is created only after the shadow type was accepted, and a newly created
        // effect is added to it only then.
        if (!hasEffects)
            sink.agne(new Element2());

        if (!exists)
            sink.agnl().ctov(effect);

        return true;
    }

    private ItemBase2 FindShadow(bool create)
    {
        ChildSink sink = (object)this as ChildSink;
        if (create)
        {
            // Requesting creation demands a ChildSink, which the guard checks. Plain lookups
            // tolerate a missing sink and return null.
            ArgumentGuard.byjl((object)sink, StringTable.cgza(1247251287));
        }

        if (sink != null && sink.agnl() != null)
        {
            // Returns the first effect for which adui is true.
            foreach (ItemBase2 effect in sink.agnl())
            {
                if (effect.adui())
                    return effect;
            }
        }

        if (create)
        {
            // Adds an outer Shadow1 effect and searches once more with create set to false, so the
            // recursion is only one level deep. The result is still null if the effect was not
            // accepted.
            TryApplyShadow(EffectKindEnum.OuterShadow, ShadowType.Shadow1);
            return FindShadow(false);
        }

        return null;
    }

    #endregion

    public StringKeyedDictionary<DocumentEntry> GetEffectList()
    {
        return mEffectList;
    }

    public void SetEffectList(StringKeyedDictionary<DocumentEntry> value)
    {
        mEffectList = value;
    }

    public StringKeyedDictionary<DocumentEntry> GetAltEffectList()
    {
        return mAltEffectList;
    }

    public void SetAltEffectList(StringKeyedDictionary<DocumentEntry> value)
    {
        mAltEffectList = value;
    }

    public override string GetTitle()
    {
        // Nested shapes read the title from atox and give an empty string when there is none.
        // Top-level shapes read attribute 896.
        if (!cnvi.IsTopLevel)
        {
            if (GetShapeData().atox() != null)
                return GetShapeData().atox().cixw();
            return string.Empty;
        }
        return (string)cnvi.ferj(896);
    }

    public override void SetTitle(string value)
    {
        // Nested shapes get a new kkk when atox is missing. Attribute 896 is written for every
        // shape.
        if (!cnvi.IsTopLevel)
        {
            if (GetShapeData().atox() == null)
                GetShapeData().atow(new kkk());
            GetShapeData().atox().cixv(value);
        }
        cnvi.feri(896, (object)value);
    }

    public override string GetDescription()
    {
        // Same pattern as GetTitle, using attribute 897 for top-level shapes.
        if (!cnvi.IsTopLevel)
        {
            if (GetShapeData().atox() != null)
                return GetShapeData().atox().cixv();
            return string.Empty;
        }
        return (string)cnvi.ferj(897);
    }

    public override void SetDescription(string value)
    {
        // Creates atox when missing for nested shapes; attribute 897 is written for every shape.
        if (!cnvi.IsTopLevel)
        {
            if (GetShapeData().atox() == null)
                GetShapeData().atow(new kkk());
            GetShapeData().atox().cixu(value);
        }
        cnvi.feri(897, (object)value);
    }

    public override bool IsDecorative()
    {
        // Any description other than the empty string, including a null attribute value, makes the
        // shape non-decorative. Only an empty description lets the flag decide.
        if ((string)GetShape().ferj(897) != string.Empty)
            return false;

        string key = StringTable.cgza(1247251358);
        // Missing dictionary or missing entry both mean not decorative.
        return GetAltEffectList() != null && GetAltEffectList()[key] != null && GetAltEffectList()[key].IsFlagged();
    }

    public override void SetDecorative(bool value)
    {
        // The dictionary is created on first use, and GetOrCreate makes sure the entry exists
        // before the flag is set.
        if (GetAltEffectList() == null)
            SetAltEffectList(new StringKeyedDictionary<DocumentEntry>());
        DocumentEntry.GetOrCreate(GetAltEffectList(), StringTable.cgza(1247251358)).IsFlagged(value);
    }

    public override string GetLinkTarget()
    {
        // Same pattern as the title, using attribute 4157 for top-level shapes.
        if (!cnvi.IsTopLevel)
        {
            if (GetShapeData().atox() != null)
                return GetShapeData().atox().cixx();
            return string.Empty;
        }
        return (string)cnvi.ferj(4157);
    }

    public override void SetLinkTarget(string value)
    {
        if (!cnvi.IsTopLevel)
        {
            if (GetShapeData().atox() == null)
                GetShapeData().atow(new kkk());
            GetShapeData().atox().cixw(value);
        }
        cnvi.feri(4157, (object)value);
    }

    internal override bool IsLayoutLocked()
    {
        // A nested shape without shape data or without atox falls back to attribute 958, like a
        // top-level shape.
        if (!cnvi.IsTopLevel && GetShapeData() != null && GetShapeData().atox() != null)
            return GetShapeData().atox().cixy();
        return (bool)cnvi.ferj(958);
    }

    internal override void SetLayoutLocked(bool value)
    {
        // Creates atox when missing for nested shapes; attribute 958 is written in every case.
        if (!cnvi.IsTopLevel)
        {
            if (GetShapeData().atox() == null)
                GetShapeData().atow(new kkk());
            GetShapeData().atox().cixu(value);
        }
        cnvi.feri(958, (object)value);
    }

    public override bool IsHorizontallyFlipped()
    {
        return false;
    }

    public override bool IsVerticallyFlipped()
    {
        return false;
    }

    public override OleFormat GetOleFormat()
    {
        return null;
    }

    public override FlipOrientation GetFlipOrientation()
    {
        return Geometry.GetFlip();
    }

    public override void SetFlipOrientation(FlipOrientation value)
    {
        Geometry.SetFlip(value);
    }

    public override double GetRotation()
    {
        // The rotation is read from the Geometry transform, not from cnvi.
        return Geometry.GetTransform().bpac();
    }

    public override void SetRotation(double value)
    {
        // The effect extent is computed first, so the delta is measured against cnvi.Rotation as
        // it stands before SetTransform runs.
        UpdateEffectExtent(value);
        Geometry.SetTransform(AngleValue.bozy(value));
    }

    public override AdjustmentCollection GetAdjustments()
    {
        // Built on the first call and then returned unchanged on every later call.
        if (mAdjustments == null)
            mAdjustments = CreateAdjustments();
        return mAdjustments;
    }

    public override TextPath GetTextPath()
    {
        // A new TextPath wrapping cnvi is created on each call.
        return new TextPath(cnvi);
    }

    public override bool HasTextLink()
    {
        // Only instances that also implement IDocumentStyles can report a link; either a section
        // or a list being set counts.
        IDocumentStyles styles = (object)this as IDocumentStyles;
        if (styles != null)
        {
            StyleSettings section = styles.Section();
            SeriesGroup list = styles.List();
            return section != null || list != null;
        }
        return false;
    }

    public override bool HasShadow()
    {
        // Reads effects through DrawingElementBase.Properties, unlike GetShadowType, which reads
        // the ChildSink container.
        DrawingElementBase element = (object)this as DrawingElementBase;
        if (element != null && element.Properties() != null)
        {
            foreach (ItemBase2 effect in element.Properties())
            {
                if (effect.aduk() == EffectKindEnum.InnerShadow || effect.aduk() == EffectKindEnum.PresetShadow || effect.aduk() == EffectKindEnum.OuterShadow)
                    return true;
            }
        }
        return false;
    }

    public override ShapeType GetShapeType()
    {
        ShapeType shapeType = ShapeType.NonPrimitive;
        CellState2 kind = ResolveKind();

        // Container-like kinds map to Group and Picture maps to Image. Shape, TextBox and
        // Connector parse their geometry name, and any other kind stays NonPrimitive.
        if (kind == CellState2.Group || kind == CellState2.Canvas || kind == CellState2.Chart || kind == CellState2.GraphicFrame || kind == CellState2.ContentPart || kind == CellState2.Diagram)
            return ShapeType.Group;

        if (kind == CellState2.Picture)
            return ShapeType.Image;

        if (kind == CellState2.Shape || kind == CellState2.TextBox || kind == CellState2.Connector)
        {
            shapeType = DrawingEnumConverter.ParseShapeType(((GroupShape2)(object)this).agng().eehh());
            // A Rectangle is reported as TextBox only when fews is true and the shape data's atov
            // object is an aag whose aauq is true.
            if (cnvi.fews() && shapeType == ShapeType.Rectangle)
            {
                aag textBox = mShapeData != null && mShapeData.atov() != null ? (object)GetShapeData().atov() as aag : null;
                shapeType = textBox != null && textBox.aauq() ? ShapeType.TextBox : shapeType;
            }
        }
        return shapeType;
    }

    public ShapeTransform2 Geometry
    {
        get
        {
            // The getter creates the transform lazily and does not sync attributes; only the
            // setter calls SyncGeometry.
            if (geometry == null)
                CreateGeometry();
            return geometry;
        }
        set
        {
            geometry = value;
            SyncGeometry(geometry);
        }
    }

    public override double GetOutlineWidth()
    {
        // Outline width uses key 265 and outline opacity uses key 264, and both go through the
        // first Outline element of a picture.
        return GetPictureLineValue(265);
    }

    public override void SetOutlineWidth(double value)
    {
        SetPictureLineValue(265, value);
    }

    public override double GetOutlineOpacity()
    {
        return GetPictureLineValue(264);
    }

    public override void SetOutlineOpacity(double value)
    {
        SetPictureLineValue(264, value);
    }

    public override bool HasSoftEdge()
    {
        return HasPictureEffect(NodeKind6.SoftEdge);
    }

    public override void SetSoftEdge(bool value)
    {
        SetPictureEffect(NodeKind6.SoftEdge, value);
    }

    public override bool HasGlow()
    {
        return HasPictureEffect(NodeKind6.Glow);
    }

    public override void SetGlow(bool value)
    {
        SetPictureEffect(NodeKind6.Glow, value);
    }

    public override double GetBevelWidth()
    {
        // The bevel width, height and depth and the light angle use keys 256 to 259 through the
        // picture's bevel object.
        return GetBevelValue(256);
    }

    public override void SetBevelWidth(double value)
    {
        SetBevelValue(256, value);
    }

    public override double GetBevelHeight()
    {
        return GetBevelValue(257);
    }

    public override void SetBevelHeight(double value)
    {
        SetBevelValue(257, value);
    }

    public override double GetBevelDepth()
    {
        return GetBevelValue(258);
    }

    public override void SetBevelDepth(double value)
    {
        SetBevelValue(258, value);
    }

    public override double GetLightAngle()
    {
        return GetBevelValue(259);
    }

    public override void SetLightAngle(double value)
    {
        SetBevelValue(259, value);
    }

    public override double GetCropLeft()
    {
        // The crop sides use codes 129 for left, 130 for top, 131 for right and 132 for bottom,
        // and apply only to shapes with a text body.
        return GetCropValue(129);
    }

    public override void SetCropLeft(double value)
    {
        SetCropValue(129, value);
    }

    public override double GetCropRight()
    {
        return GetCropValue(131);
    }

    public override void SetCropRight(double value)
    {
        SetCropValue(131, value);
    }

    public override double GetCropTop()
    {
        return GetCropValue(130);
    }

    public override void SetCropTop(double value)
    {
        SetCropValue(130, value);
    }

    public override double GetCropBottom()
    {
        return GetCropValue(132);
    }

    public override void SetCropBottom(double value)
    {
        SetCropValue(132, value);
    }

    public override bool IsFillHidden()
    {
        if (HasTextBody())
        {
            // The fill counts as hidden only when bxlp holds a DefaultHandler.
            if ((object)((GroupShape2)(object)this).agym().bxlp() is DefaultHandler)
                return true;
        }
        return false;
    }

    public override void SetFillHidden(bool value)
    {
        if (!HasTextBody())
            return;

        ChartDefaults defaults = EnsureTextBodyFormat().agym();
        // Writes a DefaultHandler to hide the fill or a FootnoteReference2 to show it, and creates
        // the format object first if needed.
        if (value)
            defaults.bxlm((PrototypeBase)new DefaultHandler());
        else
            defaults.bxlm((PrototypeBase)new FootnoteReference2());
    }

    public override LayoutFlow GetTextDirection()
    {
        // Shapes without a text body report Horizontal; others convert the stored orientation
        // together with the group's lock flag.
        if (HasTextBody())
        {
            GroupShape2 group = (GroupShape2)(object)this;
            return TextLayoutConverter.ToLayoutFlow(group.agym().bxmk(), group.IsLocked());
        }
        return LayoutFlow.Horizontal;
    }

    public override void SetTextDirection(LayoutFlow value)
    {
        if (HasTextBody())
            EnsureTextBodyFormat().agym().bxlm(TextLayoutConverter.ToTextOrientation(value));
    }

    public override TextBoxWrapMode GetWrapMode()
    {
        // Shapes without a text body report None.
        if (HasTextBody())
            return ((GroupShape2)(object)this).agym().bxmm();
        return TextBoxWrapMode.None;
    }

    public override void SetWrapMode(TextBoxWrapMode value)
    {
        if (HasTextBody())
            EnsureTextBodyFormat().agym().bxlm(value);
    }

    internal override bool IsAutoFit()
    {
        // Shapes without a text body always report false.
        return HasTextBody() && ((GroupShape2)(object)this).agym().bxmj();
    }

    internal override void SetAutoFit(bool value)
    {
        if (HasTextBody())
            EnsureTextBodyFormat().agym().bxls(value);
    }

    internal override TextBoxAnchor GetTextAnchor()
    {
        // Shapes without a text body report Top.
        if (HasTextBody())
            return TextLayoutConverter.ToTextBoxAnchor(((GroupShape2)(object)this).agym().bxlx());
        return TextBoxAnchor.Top;
    }

    internal override void SetTextAnchor(TextBoxAnchor value)
    {
        if (HasTextBody())
            EnsureTextBodyFormat().agym().bxlm(TextLayoutConverter.ToAnchorCode(value));
    }

    internal override int GetPixelWidth()
    {
        DefaultShape shape = Geometry as DefaultShape;
        if (shape != null)
        {
            // Charts take the size from cnvi converted by dosw. Other DefaultShapes use aobx when
            // adyp rejects it and otherwise fall back to GetWidth.
            if (ResolveKind() == CellState2.Chart)
                return UnitConverter4.dosw(cnvi.Width);
            if (MathUtil.adyp(shape.aobx()))
                return (int)shape.GetWidth();
            return (int)shape.aobx();
        }
        // Non-DefaultShape transforms use the Geometry width, truncated.
        return GetRawWidth();
    }

    internal override int GetPixelHeight()
    {
        DefaultShape shape = Geometry as DefaultShape;
        if (shape != null)
        {
            // Same rules as GetPixelWidth, using the chart height and aoby.
            if (ResolveKind() == CellState2.Chart)
                return UnitConverter4.dosw(cnvi.Height);
            if (MathUtil.adyp(shape.aoby()))
                return (int)shape.GetHeight();
            return (int)shape.aoby();
        }
        return GetRawHeight();
    }

    internal int GetRawWidth()
    {
        // The cast truncates toward zero, so 12.9 becomes 12.
        return (int)Geometry.GetWidth();
    }

    internal int GetRawHeight()
    {
        return (int)Geometry.GetHeight();
    }

    internal override int GetLeft()
    {
        DefaultShape shape = Geometry as DefaultShape;
        // A DefaultShape reads aoca; any other transform reads X.
        if (shape != null)
            return (int)shape.aoca();
        return (int)Geometry.GetX();
    }

    internal override void SetLeft(int value)
    {
        // A DefaultShape receives the value through aoby; any other transform stores it as X.
        DefaultShape shape = Geometry as DefaultShape;
        if (shape != null)
        {
            shape.aoby((double)value);
            return;
        }
        Geometry.SetX(value);
    }

    internal override int GetTop()
    {
        DefaultShape shape = Geometry as DefaultShape;
        // A DefaultShape reads aocb; any other transform reads Y.
        if (shape != null)
            return (int)shape.aocb();
        return (int)Geometry.GetY();
    }

    internal override void SetTop(int value)
    {
        // A DefaultShape receives the value through aoca; any other transform stores it as Y.
        DefaultShape shape = Geometry as DefaultShape;
        if (shape != null)
        {
            shape.aoca((double)value);
            return;
        }
        Geometry.SetY(value);
    }

    internal override bool IsBehindText()
    {
        if (cnvi.IsTopLevel)
        {
            // Top-level shapes read attribute 120 only when bedl reports it present; otherwise
            // they report false.
            if (cnvi.fevz().bedl(120))
                return (bool)cnvi.fevz().eekw(120);
        }
        else
        {
            // Nested shapes read the BehindText pattern from the shape data of fexa, and a null
            // value means false.
            object value = cnvi.fexa().GetShapeData().atov().dizg().bphg(PatternKind.BehindText);
            if (value != null)
                return (bool)value;
        }
        return false;
    }

    internal override void SetBehindText(bool value)
    {
        // Top-level shapes also write attribute 120; the pattern through fexa is written for every
        // shape.
        if (cnvi.IsTopLevel)
            cnvi.fevz().eekw(120, (object)value);
        cnvi.fexa().GetShapeData().atov().dizg().bphg(PatternKind.BehindText, value);
    }

    internal override HorizontalRuleFormat GetGroupInfo()
    {
        return null;
    }

    internal override ShadowType GetShadowType()
    {
        ChildSink sink = (object)this as ChildSink;
        // Reports ShadowMixed when there is no ChildSink, no effect container, or no effect for
        // which adui is true.
        Element2 effects = sink != null ? sink.agnl() : null;
        if (effects == null)
            return ShadowType.ShadowMixed;

        foreach (ItemBase2 effect in effects)
        {
            if (effect.adui())
                return effect.adux();
        }
        return ShadowType.ShadowMixed;
    }

    internal override void SetShadowType(ShadowType value)
    {
        // Tries outer, inner and then preset shadow, stopping at the first effect that accepts the
        // value.
        if (TryApplyShadow(EffectKindEnum.OuterShadow, value))
            return;
        if (TryApplyShadow(EffectKindEnum.InnerShadow, value))
            return;
        TryApplyShadow(EffectKindEnum.PresetShadow, value);
    }

    internal override Color GetFillColor()
    {
        // Reports Black when there is no shadow or the shadow has no color source. Otherwise the
        // color is resolved against the fewt color context with no path holder.
        ItemBase2 shadow = FindShadow(false);
        if (shadow == null || shadow.adun() == null)
            return Color.Black;
        return shadow.adun().cajk((ColorContext)cnvi.fewt(), (IPathHolder)null).azgv();
    }

    internal override void SetFillColor(Color value)
    {
        // Creates an outer Shadow1 effect when none exists. An empty color additionally sets the
        // source's value to 0 through cajk.
        ItemBase2 shadow = FindShadow(true);
        shadow.aduk((ColorSource)HexColorBrush.FromColor(ColorValue.azgv(value)));
        if (value.IsEmpty)
            shadow.adun().cajk(0d);
    }

    internal override double GetFillTransparency()
    {
        ItemBase2 shadow = FindShadow(false);
        if (shadow == null || shadow.adun() == null)
            return 0d;
        // Transparency is the complement of the stored value, for example 0.75 gives 0.25. A
        // missing shadow or color reports 0.
        return 1d - shadow.adun().cajl().dxny();
    }

    internal override void SetFillTransparency(double value)
    {
        // Values outside 0 to 1 are checked by the guard. The stored value is 1 minus the input,
        // so 0.3 stores 0.7.
        ArgumentGuard.byjl(value, 0d, 1d, StringTable.cgza(1247251305));
        FindShadow(true).adun().cajk(1d - value);
    }

    internal Node GetParentNode()
    {
        return cnvi.ParentNode;
    }

    internal bool IsLocked()
    {
        return mLocked;
    }

    internal void SetLocked(bool value)
    {
        mLocked = value;
    }

    internal RecordBase GetStoryContext()
    {
        return mStoryContext;
    }

    internal void SetStoryContext(RecordBase value)
    {
        mStoryContext = value;
    }

    internal ChildNodeWrapper GetShapeData()
    {
        return mShapeData;
    }

    internal void SetShapeData(ChildNodeWrapper value)
    {
        mShapeData = value;
    }

    internal ShapeBase GetShape()
    {
        return cnvi;
    }
}
