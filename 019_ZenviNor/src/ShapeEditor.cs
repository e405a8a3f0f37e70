/*
 * Turns shape groups, paths, polylines, cubic curves and text into records appended to the
 * inherited itemCache, selecting paint, pen and font into sourceDocument along the way. StartShape
 * opens a shape block (activation, transform records, width record) and EndShape closes it; each
 * writer opens one on demand when isActive is false. Transform records come from baseTransform
 * with pendingTransform, or a text run's transform, prepended. BeginSelection, EndSelection and
 * CommitEdit bracket a path with counters 0, 1 and 2, and inside it segments keep the current pen
 * and leave the shape open.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ShapeEditor : DocumentTableBase
{
    /// <summary>
    /// Outer transform, replaced by SetTransform and ApplyTransformChange; pendingTransform or a
    /// text transform is prepended to it when records are written.
    /// </summary>
    private AffineWrapper baseTransform;
    /// <summary>
    /// Transform of the current shape group. It is set from BeginTransform, reset to identity by
    /// CommitEdit and set to null by ApplyTransformChange.
    /// </summary>
    private AffineWrapper pendingTransform;
    /// <summary>
    /// Region origin and the size below are seeded by the constructor and overwritten by every
    /// WriteTransform or WriteTextTransform according to the rotation case.
    /// </summary>
    private Offset2D regionOrigin;
    private Offset2D regionSize;
    /// <summary>
    /// True between Activate and EndShape; writers call StartShape while it is false.
    /// </summary>
    private bool isActive;
    /// <summary>
    /// Set by the first Activate, so the records written around the first band tag go out only
    /// once.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// True from BeginSelection until CommitEdit. While it is set, segments neither select a pen
    /// nor end the shape.
    /// </summary>
    private bool inSelection;
    /// <summary>
    /// Set on every BeginSelection call and cleared by the next segment, which then starts with a
    /// MoveTo of its own first point.
    /// </summary>
    private bool needsMoveTo;

    /// <summary>
    /// Seeds the region from the page layout, passing each distance through ScaleByFourteenPoint.
    /// The print-area left and the origin Y are also divided by 0.75, but the right-side extent is
    /// not. The origin is (left, bottom extent − origin Y) and the size is (right extent, origin
    /// Y).
    /// </summary>
    public ShapeEditor(IRenderContext img) : base(img)
    {
        this.baseTransform = new AffineWrapper();
        this.pendingTransform = new AffineWrapper();
        float wi = LayoutMath.ScaleByFourteenPoint(img.GetPage().GetLayout().GetPrintArea().GetLeft()) / 0.75f;
        float he = LayoutMath.ScaleByFourteenPoint(img.GetPage().GetLayout().GetPageOrigin().GetY()) / 0.75f;
        FloatPoint size = img.GetPage().GetSize();
        float x = LayoutMath.ScaleByFourteenPoint(size.GetX() - img.GetPage().GetLayout().GetPrintArea().GetRight());
        size = img.GetPage().GetSize();
        float y = LayoutMath.ScaleByFourteenPoint(size.GetY() - img.GetPage().GetLayout().GetPrintArea().GetBottom());
        this.regionOrigin = new Offset2D(wi, y - he);
        this.regionSize = new Offset2D(x, he);
    }

    /// <summary>
    /// Replaces only the outer transform; node is unused. Nothing is written until the next
    /// WriteTransform, so an open shape keeps its old transform records.
    /// </summary>
    public void SetTransform(VisitableNode2 node, AffineWrapper value)
    {
        this.baseTransform = value;
    }

    /// <summary>
    /// Unlike SetTransform, this also drops the pending transform and closes any open shape. The
    /// next entity therefore opens a new shape whose transform records use the new value.
    /// </summary>
    public void ApplyTransformChange(VisitableNode2 node, AffineWrapper value)
    {
        this.baseTransform = value;
        this.pendingTransform = null;
        if (this.isActive)
        {
            this.Deactivate();
        }
    }

    /// <summary>
    /// Copies the group's current transform into pendingTransform when there is one; otherwise the
    /// previous pending transform stays. A clip path's bounds become its bounding box. With no open
    /// shape, StartShape writes the transform records as part of the header; otherwise
    /// RefreshTransform appends a fresh set into the open shape.
    /// </summary>
    public void BeginTransform(ShapeGroup dc)
    {
        if (dc.GetCurrent() != null)
        {
            this.pendingTransform = new AffineWrapper(dc.GetCurrent());
        }
        if (dc.GetClipPath() != null)
        {
            this.pendingTransform.SetBoundingBox(CadEntityVisitor.ComputeBounds(dc.GetClipPath()));
        }
        if (!this.isActive)
        {
            this.StartShape();
            return;
        }
        this.RefreshTransform();
    }

    /// <summary>
    /// The order matters. An open path is first closed with counter 2. Paint and stroke are then
    /// selected and their records appended, and both selections are restored. Finally the transform
    /// is reset to identity and written before EndShape closes the block.
    /// </summary>
    public void CommitEdit(ShapeGroup dc)
    {
        if (this.inSelection)
        {
            this.WriteCounter(2);
            this.inSelection = false;
            this.needsMoveTo = false;
        }
        if (dc.GetPaint() != null)
        {
            // Selecting the paint is followed by a ModeEntry carrying the group's clip value cast
            // to ClipFlag.
            this.sourceDocument.GetTable().Select(dc.GetPaint(), true);
            ModeEntry layerProps = new ModeEntry();
            layerProps.SetMode((ClipFlag)dc.GetClip());
            layerProps.IsEnabled = true;
            this.itemCache.Append(layerProps);
        }
        if (dc.GetStroke() != null)
        {
            this.sourceDocument.GetPalette().Select(dc.GetStroke(), true);
            PropertyHandler2 entityProps = new PropertyHandler2();
            this.itemCache.Append(entityProps);
        }
        this.sourceDocument.GetTable().Restore(true);
        this.sourceDocument.GetPalette().Restore(true);
        this.pendingTransform = new AffineWrapper();
        this.RefreshTransform();
        this.EndShape();
    }

    /// <summary>
    /// Only the first call of a selection writes the opening records: a MoveTo to the first child's
    /// first point (a polyline with points, or a curve's start), an empty FloatArraySetting2, then
    /// counter 0. With any other first child, counter 0 still goes out without the MoveTo. Later
    /// calls only set needsMoveTo, so the next segment begins at its own start point.
    /// </summary>
    public void BeginSelection(PathGeometry3 uk)
    {
        if (!this.isActive)
        {
            this.StartShape();
        }
        if (!this.inSelection)
        {
            if (uk.ChildCount() > 0)
            {
                NodeBase5 tEnt = uk[0];
                bool isNotPositioned = true;
                Offset2D pntPositioning = Offset2D.Zero;
                if (tEnt is PointSequence3 && ((PointSequence3)tEnt).GetPoints().Count > 0)
                {
                    pntPositioning = ((PointSequence3)tEnt).GetPoints()[0].ToPointF();
                    isNotPositioned = false;
                }
                else if (tEnt is BezierSegment)
                {
                    pntPositioning = ((BezierSegment)tEnt).GetCurve().GetStartPoint().ToPointF();
                    isNotPositioned = false;
                }

                if (isNotPositioned == false)
                {
                    this.MoveTo(pntPositioning.GetX(), pntPositioning.GetY());
                    this.itemCache.Append(new FloatArraySetting2());
                }
            }
            this.WriteCounter(0);
            this.inSelection = true;
        }
        this.needsMoveTo = true;
    }

    /// <summary>
    /// An open path gets a MoveTo back to its first point before counter 1. GetFirstPoint throws
    /// NotSupportedException when the first child is neither a curve nor a polyline.
    /// </summary>
    public void EndSelection(PathGeometry3 ent)
    {
        if (!ent.IsClosed())
        {
            Offset2D p = this.GetFirstPoint(ent);
            this.MoveTo(p.GetX(), p.GetY());
        }
        this.WriteCounter(1);
    }

    /// <summary>
    /// Outside a selection, each curve is a shape of its own: a solid 1-unit pen from the style is
    /// selected, and EndShape closes the shape after the curve record.
    /// </summary>
    public void UpdateQuadPath(BezierSegment dp)
    {
        if (!this.isActive)
        {
            this.StartShape();
        }
        if (!this.inSelection && dp.GetStyle() != null)
        {
            PenSettings p = new PenSettings(new SolidFill(dp.GetStyle()), 1f);
            this.sourceDocument.GetPalette().Select(p, true);
        }

        // Packs the start point, two handles and end point as x,y pairs into 8 floats.
        CubicCurve curve = dp.GetCurve();
        float[] ax = new float[8];
        ax[0] = (float)curve.GetStartPoint().GetX();
        ax[1] = (float)curve.GetStartPoint().GetY();
        ax[2] = (float)curve.GetStartHandle().GetX();
        ax[3] = (float)curve.GetStartHandle().GetY();
        ax[4] = (float)curve.GetEndHandle().GetX();
        ax[5] = (float)curve.GetEndHandle().GetY();
        ax[6] = (float)curve.GetEndPoint().GetX();
        ax[7] = (float)curve.GetEndPoint().GetY();

        // When the curve starts a subpath, its start point goes out as a MoveTo plus an empty
        // FloatArraySetting2, and only the last 6 floats remain. For example, start (0,0), handles
        // (1,2),(3,4) and end (5,6) leave {1,2,3,4,5,6}.
        if (!this.inSelection || this.needsMoveTo)
        {
            this.MoveTo(ax[0], ax[1]);
            this.itemCache.Append(new FloatArraySetting2());
            float[] all = ax;
            ax = new float[6];
            Array.Copy(all, 2, ax, 0, ax.Length);
            this.needsMoveTo = false;
        }
        FloatArrayParameter2 ent = new FloatArrayParameter2();
        ent.SetValues(ax);
        ent.IsEnabled = true;
        this.itemCache.Append(ent);
        if (!this.inSelection)
        {
            this.EndShape();
        }
    }

    /// <summary>
    /// Mirrors UpdateQuadPath for straight segments, but writes FloatArraySetting2 records and adds
    /// no empty record after the MoveTo.
    /// </summary>
    public void UpdatePolylinePoints(PointSequence3 etc)
    {
        if (!this.isActive)
        {
            this.StartShape();
        }
        if (!this.inSelection && etc.GetKind() != null)
        {
            PenSettings tEnt = new PenSettings(new SolidFill(etc.GetKind()), 1f);
            this.sourceDocument.GetPalette().Select(tEnt, true);
        }
        // Flattens the points to interleaved x,y floats, so 3 points give 6 floats.
        float[] pnts = new float[etc.GetPoints().Count * 2];
        int i = 0;
        for (int j = 0; j < etc.GetPoints().Count; j++)
        {
            Offset2D p = etc.GetPoints()[j].ToPointF();
            pnts[i++] = p.GetX();
            pnts[i++] = p.GetY();
        }

        // As with curves, the first point goes out as a MoveTo and the rest are written, so 3
        // points give 4 floats. An empty point list writes no MoveTo.
        if (etc.GetPoints().Count > 0 && (this.inSelection == false || (this.inSelection == true && this.needsMoveTo)))
        {
            Offset2D p = etc.GetPoints()[0].ToPointF();
            this.MoveTo(p.GetX(), p.GetY());
            float[] all = pnts;
            pnts = new float[(etc.GetPoints().Count - 1) * 2];
            Array.Copy(all, 2, pnts, 0, pnts.Length);
            this.needsMoveTo = false;
        }

        // Inside a selection with needsMoveTo already cleared, every point is written and
        // continues the current subpath.
        FloatArraySetting2 ent = new FloatArraySetting2();
        ent.SetValues(pnts);
        ent.IsEnabled = true;
        this.itemCache.Append(ent);
        if (!this.inSelection)
        {
            this.EndShape();
        }
    }

    /// <summary>
    /// Writes a text run as its own transform records, then for each line a translate, the text and
    /// the reverse translate, and ends with four default records. It opens a shape when needed but
    /// does not close it.
    /// </summary>
    public void DrawTextRun(TextShape dm)
    {
        if (!this.isActive)
        {
            this.StartShape();
        }

        float rotAngle = 0f;
        AffineWrapper textTransform = null;
        // A rotation that is not a right angle is split. The transform is rotated back by the
        // angle modulo 90, so the written transform keeps a right-angle rotation, and the
        // remainder is applied per line through mxRotate2d. For example, 120° gives a 90°
        // transform and rotAngle 30.
        if (dm.GetCurrent() != null)
        {
            AffineWrapper current = new AffineWrapper(dm.GetCurrent());
            if (current.GetRotationAngle() % 90f != 0f)
            {
                Transform2 rotated = dm.GetCurrent().Clone();
                rotated.Rotate((double)(-current.GetRotationAngle() % 90f), MatrixOrder.Prepend);
                textTransform = new AffineWrapper(rotated);
                rotAngle = current.GetRotationAngle() % 90f;
            }
            else
            {
                textTransform = current;
            }
        }
        else
        {
            textTransform = new AffineWrapper();
        }
        if (dm.GetClipPath() != null)
        {
            textTransform.SetBoundingBox(CadEntityVisitor.ComputeBounds(dm.GetClipPath()));
        }

        // WriteTextTransform appends the transform records and returns the combined matrix. Its
        // scale is read here with the same sign flip for 90° and 270° that the records use.
        AffineWrapper applied = this.WriteTextTransform(textTransform);
        float sx = applied.GetScaleX();
        float sy = applied.GetScaleY();
        if (applied.GetRotationAngle() == 90f)
        {
            sy = -sy;
        }
        else if (applied.GetRotationAngle() == 270f)
        {
            sx = -sx;
        }

        MeasurePair mxRotate2d = null;
        MeasurePair mxReset = new MeasurePair();
        // The per-line rotation record carries the cosine as its scale and the negated sine as its
        // minimum; for rotAngle 30 these are about 0.866 and −0.5.
        if (rotAngle != 0f)
        {
            float cos = (float)Math.Cos(rotAngle * Math.PI / 180d);
            if (rotAngle == 90f || rotAngle == 270f)
            {
                cos = 0f;
            }
            float sin = -(float)Math.Sin(rotAngle * Math.PI / 180d);
            // avoid text from disappearing
            if (rotAngle == 180f)
            {
                sin = 0f;
            }
            mxRotate2d = new MeasurePair();
            mxRotate2d.SetScale(cos);
            mxRotate2d.SetMinimum(sin);
            mxRotate2d.IsEnabled = true;
        }

        // The font is selected with the signed scales, so a 90° or 270° rotation gives one axis a
        // negative scale.
        this.sourceDocument.GetFontManager().SelectFont(dm.GetFont(), sx, sy);

        // Emits the gap between the font's space width and the run's line width only when its
        // magnitude is between 0.1 and 1. For example, a space of 5.5 with line width 5 writes
        // 0.5, while line width 3 gives 2.5 and writes nothing.
        if (dm.GetLineWidth() != 0f)
        {
            float dHeightOffset = dm.GetFont().GetCharWidth(' ') - dm.GetLineWidth();
            if (Math.Abs(dHeightOffset) >= 0.1f && Math.Abs(dHeightOffset) <= 1f)
            {
                FloatPairElement drawrotationCenter = new FloatPairElement();
                drawrotationCenter.SetPrimaryValue(dHeightOffset);
                drawrotationCenter.IsEnabled = true;
                this.itemCache.Append(drawrotationCenter);
            }
        }

        // Mode record values: origin and anchor give first value 0 plus the anchor's pen index,
        // origin alone gives 2, and anchor alone gives 1 plus its index. With neither, the record
        // is not appended. The origin's own registered index is not kept.
        IntPairToken colors = new IntPairToken();
        if (!dm.GetOrigin().IsEmpty())
        {
            this.sourceDocument.GetPen().RegisterItem(dm.GetOrigin(), true);
            if (dm.GetAnchor() != null && !dm.GetAnchor().IsEmpty())
            {
                int anchorIndex = this.sourceDocument.GetPen().RegisterItem(dm.GetAnchor(), true);
                colors.SetFirstValue(0);
                colors.SetSecondValue(anchorIndex);
            }
            else
            {
                colors.SetFirstValue(2);
            }
            colors.IsEnabled = true;
        }
        else if (dm.GetAnchor() != null && !dm.GetAnchor().IsEmpty())
        {
            int anchorIndex = this.sourceDocument.GetPen().RegisterItem(dm.GetAnchor(), true);
            colors.SetFirstValue(1);
            colors.SetSecondValue(anchorIndex);
            colors.IsEnabled = true;
        }
        if (colors.IsEnabled)
        {
            this.itemCache.Append(colors);
        }

        CodePairSettings settings = new CodePairSettings();
        IList<TextShape> entMTextCsi = this.SplitLines(dm, sx, sy, rotAngle);
        int lineIndex = 0;
        // Each line is pulled back from its position by a fraction of the font size: size × 0.125
        // in x and size × 0.125 × 0.32 in y on the first line, and the same divided by the
        // absolute scale on later lines. For example, size 16 moves the first line from (x, y) to
        // (x − 2, y − 0.64).
        foreach (TextShape entMText in entMTextCsi)
        {
            float factorX = 0.125f / Math.Abs(sx);
            float factorY = 0.125f / Math.Abs(sy);
            if (lineIndex == 0)
            {
                factorX = 0.125f;
                factorY = 0.125f;
            }
            float posX = (float)(entMText.GetPosition().GetX() - dm.GetFont().GetSize() * factorX);
            float posY = (float)(entMText.GetPosition().GetY() - dm.GetFont().GetSize() * factorY * 0.32f);

            // moveOut undoes this translate after the text, so every line starts from the same
            // reference. The rotation record and its reset wrap only the text.
            FloatArrayValue3 moveIn = new FloatArrayValue3();
            moveIn.SetValues(new float[] { posX, posY });
            this.itemCache.Append(moveIn);
            if (mxRotate2d != null)
            {
                this.itemCache.Append(mxRotate2d);
            }

            StepStringValue textValue = new StepStringValue();
            textValue.SetSettings(settings);
            textValue.SetText(entMText.GetText());
            this.itemCache.Append(textValue);
            if (mxRotate2d != null)
            {
                this.itemCache.Append(mxReset);
            }

            FloatArrayValue3 moveOut = new FloatArrayValue3();
            moveOut.SetValues(new float[] { -posX, -posY });
            this.itemCache.Append(moveOut);
            lineIndex++;
        }

        // Default records close the text block after the last line.
        this.itemCache.Append(new IntPairToken());
        this.itemCache.Append(new FloatPairElement());
        this.itemCache.Append(new PairedFloatSetting());
        this.itemCache.Append(new NullTag());
    }

    /// <summary>
    /// Builds one TextShape per line. Its position is divided by 0.75 and rotated by rotAngle, and
    /// the y offset advances by the font's line height, so y 10 with line height 12 feeds 13.33 and
    /// 29.33 for two lines. A negative y scale reverses the line order, shifts each line down one
    /// font size and makes the step negative.
    /// </summary>
    private IList<TextShape> SplitLines(TextShape dm, float scaleX, float scaleY, float rotAngle)
    {
        List<TextShape> entsList = new List<TextShape>();
        float textOffset;
        List<string> txtEntsList;
        TextReader tr = new StringReader(dm.GetText());
        string aline = null;
        textOffset = 0f;
        txtEntsList = new List<string>();
        try
        {
            while ((aline = tr.ReadLine()) != null)
            {
                txtEntsList.Add(aline);
            }

            tr.Close();
        }
        catch (IOException)
        {
            // If reading fails before any line is built, the original run is returned whole.
            if (entsList.Count == 0)
            {
                entsList.Add(dm);
                return entsList;
            }
        }

        if (scaleY < 0f)
        {
            txtEntsList.Reverse();
        }

        foreach (string line in txtEntsList)
        {
            Offset2D lPt = this.RotatePoint((float)(dm.GetPosition().GetX() / 0.75),
                (float)((dm.GetPosition().GetY() + textOffset) / 0.75), rotAngle);
            if (scaleY < 0f)
            {
                lPt = this.RotatePoint((float)(dm.GetPosition().GetX() / 0.75),
                    (float)((dm.GetPosition().GetY() + textOffset + dm.GetFont().GetSize()) / 0.75), rotAngle);
            }

            FloatPoint layoutDimension = dm.GetFont().MeasureString(line);
            TextShape entMText = new TextShape(dm.GetFont(), dm.GetOrigin(), dm.GetAnchor(),
                new Vector3D2((double)lPt.GetX(), (double)lPt.GetY()), line, layoutDimension, dm.GetLineWidth());
            entsList.Add(entMText);

            float t = dm.GetFont().GetLineHeight();
            if (scaleY < 0f)
            {
                t = -dm.GetFont().GetLineHeight();
            }

            textOffset += t;
        }

        return entsList;
    }

    /// <summary>
    /// Rotates (x, y) about the origin by rotation degrees. When x and y are both 0 the angle is
    /// taken as 0.
    /// </summary>
    private Offset2D RotatePoint(float x, float y, float rotation)
    {
        double hypotenuse = Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
        double alpha = 0.0;
        if (x != 0.0 || y != 0.0)
        {
            alpha = Math.Atan2(y, x);
        }
        // Because sin(π/2 − t) = cos t, the result is (r·cos(α+θ), r·sin(α+θ)); for example, (1,
        // 0) at 90° gives about (0, 1).
        double beta = Math.PI / 2 - (alpha + rotation * Math.PI / 180.0);
        float newx = (float)(Math.Sin(beta) * hypotenuse);
        float newy = (float)(Math.Cos(beta) * hypotenuse);
        return new Offset2D(newx, newy);
    }

    /// <summary>
    /// Returns true in three cases: the target's bounding box has no positive area, the node holds
    /// a path-like entity at any depth, or it holds text while the target scales x and y
    /// differently.
    /// </summary>
    public bool ShouldRedraw(AffineWrapper target, VisitableNode2 srcTarget)
    {
        bool[] flag = new bool[3];
        this.ClassifyItems(srcTarget, flag);

        if (!target.GetBoundingBox().HasPositiveArea())
        {
            return true;
        }

        if (flag[0])
        {
            return true;
        }

        if (target.GetScaleX() != target.GetScaleY() && flag[1])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Groups, paths, polylines and curves set flag 0 and are not descended into. Text sets flag 1,
    /// other container nodes are searched recursively, and every child that is not path-like sets
    /// flag 2. flags needs at least 3 entries, and this method only sets them, never clears them.
    /// </summary>
    public void ClassifyItems(VisitableNode2 bt, bool[] flags)
    {
        for (int i = 0; i < bt.ChildCount(); i++)
        {
            NodeBase5 ctp = bt[i];
            if (ctp is ShapeGroup || ctp is PathGeometry3 || ctp is PointSequence3 || ctp is BezierSegment)
            {
                flags[0] = true;
            }
            else
            {
                if (ctp is TextShape)
                {
                    flags[1] = true;
                }
                else if (ctp is VisitableNode2)
                {
                    this.ClassifyItems((VisitableNode2)ctp, flags);
                }
                flags[2] = true;
            }
        }
    }

    /// <summary>
    /// The first call writes NamedTagHandler, a band tag with band 1, and EmptyNode; every later
    /// call writes only a band tag with band 0.
    /// </summary>
    public void Activate()
    {
        if (!this.isInitialized)
        {
            NamedTagHandler stream = new NamedTagHandler();
            this.itemCache.Append(stream);
        }
        BandTag ent = new BandTag();
        ent.SetBand(1);
        if (this.isInitialized)
        {
            ent.SetBand(0);
        }
        ent.IsEnabled = true;
        this.itemCache.Append(ent);
        if (!this.isInitialized)
        {
            EmptyNode entcs = new EmptyNode();
            this.itemCache.Append(entcs);
            this.isInitialized = true;
        }
        this.isActive = true;
    }

    public void Deactivate()
    {
        this.EndShape();
    }

    private void RefreshTransform()
    {
        this.WriteTransform();
    }

    /// <summary>
    /// The shape header is written in a fixed order: activation records, transform records, then a
    /// width record from the default tracker.
    /// </summary>
    private void StartShape()
    {
        this.Activate();
        this.WriteTransform();
        WidthRecord ent = new WidthRecord();
        ent.WriteWidth(ItemStateTracker.Default);
        ent.IsEnabled = true;
        this.itemCache.Append(ent);
    }

    /// <summary>
    /// Closes the shape with an index-0 IndexedItem4. Clearing isActive makes the next writer open
    /// a new shape.
    /// </summary>
    private void EndShape()
    {
        IndexedItem4 sprite = new IndexedItem4();
        sprite.SetIndex(0);
        this.itemCache.Append(sprite);
        this.isActive = false;
    }

    /// <summary>
    /// Prepends the pending transform to the outer one, so the pending transform applies first.
    /// From the result it appends region, rotation, scale and clip records.
    /// </summary>
    private void WriteTransform()
    {
        float scaleFactor = 4.5155554f;
        float flipFactor = -4.5155554f;
        AffineMatrix8 matrix = this.baseTransform.GetMatrix().Clone();
        matrix.Multiply(this.pendingTransform.GetMatrix(), MatrixOrder.Prepend);
        AffineWrapper combined = new AffineWrapper(matrix);
        float tx = combined.GetTranslateX();
        float ty = combined.GetTranslateY();
        float rotAngle = combined.GetRotationAngle();
        float sx = combined.GetScaleX();
        float sy = combined.GetScaleY();
        // Right angles flip the sign of one scale axis. Any other angle is divided by 90, so 45°
        // becomes 0.5 and is written as rotation 0 after the int cast.
        if (rotAngle == 90f)
        {
            sy = -sy;
        }
        else if (rotAngle == 270f)
        {
            sx = -sx;
        }
        else if (rotAngle % 90f != 0f)
        {
            rotAngle /= 90f;
        }

        // The left margin and offset Y are scaled and divided by 0.75. Width and height are the
        // page size less the margins, passed through ApplyTwentyFourPercent and then
        // ScaleByFourteenPoint.
        float left = LayoutMath.ScaleByFourteenPoint(this.sourceDocument.GetPage().GetLayout().GetPrintArea().GetLeft()) / 0.75f;
        float offsetY = LayoutMath.ScaleByFourteenPoint(this.sourceDocument.GetPage().GetLayout().GetOffset().GetY()) / 0.75f;
        FloatPoint size = this.sourceDocument.GetPage().GetSize();
        float width = LayoutMath.ScaleByFourteenPoint(LayoutMath.ApplyTwentyFourPercent((int)size.GetX() - 2f * this.sourceDocument.GetPage().GetLayout().GetPrintArea().GetSide()));
        size = this.sourceDocument.GetPage().GetSize();
        float height = LayoutMath.ScaleByFourteenPoint(LayoutMath.ApplyTwentyFourPercent((int)size.GetY() - this.sourceDocument.GetPage().GetLayout().GetPrintArea().GetBottom()));
        // The translation is scaled with y negated, so a ty of 10 becomes about −45.16.
        tx *= scaleFactor;
        ty *= flipFactor;

        FloatArrayValue4 region = new FloatArrayValue4();
        // The region case follows the rotation. 90° swaps the axes; 0° with a negative y scale,
        // 180° and the default case share one origin and width; 270° subtracts the difference
        // between the scaled print-area height and width.
        if (rotAngle == 90f)
        {
            this.regionOrigin = new Offset2D(height - (offsetY - ty), width - tx);
            this.regionSize = new Offset2D(0f, left);
        }
        else if ((rotAngle == 0f && sy < 0f) || rotAngle == 180f)
        {
            this.regionOrigin = new Offset2D(tx - left, height - (offsetY - ty));
            this.regionSize = new Offset2D(width, 0f);
        }
        else if (rotAngle == 270f)
        {
            float shift = this.sourceDocument.GetPage().GetLayout().GetPrintArea().GetHeight() * Math.Abs(flipFactor)
                - this.sourceDocument.GetPage().GetLayout().GetPrintArea().GetWidth() * Math.Abs(scaleFactor);
            this.regionOrigin = new Offset2D(offsetY - ty - shift, tx - left);
            this.regionSize = new Offset2D(0f, 0f);
        }
        else
        {
            this.regionOrigin = new Offset2D(tx - left, height - (offsetY - ty));
            this.regionSize = new Offset2D(width, 0f);
        }
        region.SetValues(new float[] { this.regionOrigin.GetX(), this.regionOrigin.GetY(), this.regionSize.GetX(), this.regionSize.GetY() });
        region.IsEnabled = true;
        this.itemCache.Append(region);

        // Angles of 360 or more are divided by 360 before truncation, so 450 is written as 1.
        if (rotAngle >= 360f)
        {
            rotAngle /= 360f;
        }
        CounterValue rotation = new CounterValue();
        rotation.SetNumber((int)rotAngle);
        rotation.IsEnabled = true;
        this.itemCache.Append(rotation);

        // The scale record holds the scaled x in its second slot and the negated-scaled y in its
        // fourth.
        PatternDescriptor scale = new PatternDescriptor();
        scale.SetCoefficients(new float[] { 0f, sx * scaleFactor, 0f, sy * flipFactor });
        scale.SetKind(CadEnumType.Matrix);
        scale.IsEnabled = true;
        this.itemCache.Append(scale);

        FloatRect clip = FloatRect.Empty;
        FloatRect box = this.baseTransform.GetBoundingBox();
        if (!box.HasPositiveArea())
        {
            clip = this.baseTransform.GetBoundingBox();
            box = this.pendingTransform.GetBoundingBox();
            if (!box.HasPositiveArea())
            {
                clip = CadEntityVisitor.Combine(clip, this.pendingTransform.GetBoundingBox());
            }
        }
        else
        {
            clip = this.pendingTransform.GetBoundingBox();
        }
        if (!clip.HasPositiveArea())
        {
            FloatVectorEntry clipEntry = new FloatVectorEntry();
            clipEntry.SetValues(new float[] { clip.GetX(), clip.GetY(), clip.GetX() + (float)clip.GetWidth(), clip.GetY() + (float)clip.GetHeight() });
            clipEntry.IsEnabled = true;
            this.itemCache.Append(clipEntry);
        }
    }

    /// <summary>
    /// Writes the same record sequence as WriteTransform for a text transform, with these
    /// differences: a smaller scale factor, translation divided again by 0.75, width taken from the
    /// print-area right without an int cast, and clip corners divided by 0.75. Returns the combined
    /// matrix for the caller's scale and rotation checks.
    /// </summary>
    private AffineWrapper WriteTextTransform(AffineWrapper textTransform)
    {
        float scaleFactor = 3.3866665f;
        float flipFactor = -3.3866665f;
        AffineMatrix8 matrix = this.baseTransform.GetMatrix().Clone();
        matrix.Multiply(textTransform.GetMatrix(), MatrixOrder.Prepend);
        AffineWrapper combined = new AffineWrapper(matrix);
        float tx = combined.GetTranslateX();
        float ty = combined.GetTranslateY();
        float rotAngle = combined.GetRotationAngle();
        float sx = combined.GetScaleX();
        float sy = combined.GetScaleY();
        if (rotAngle == 90f)
        {
            sy = -sy;
        }
        else if (rotAngle == 270f)
        {
            sx = -sx;
        }
        else if (rotAngle % 90f != 0f)
        {
            rotAngle /= 90f;
        }

        float left = LayoutMath.ScaleByFourteenPoint(this.sourceDocument.GetPage().GetLayout().GetPrintArea().GetLeft()) / 0.75f;
        float offsetY = LayoutMath.ScaleByFourteenPoint(this.sourceDocument.GetPage().GetLayout().GetOffset().GetY()) / 0.75f;
        FloatPoint size = this.sourceDocument.GetPage().GetSize();
        float width = LayoutMath.ScaleByFourteenPoint(LayoutMath.ApplyTwentyFourPercent(size.GetX() - this.sourceDocument.GetPage().GetLayout().GetPrintArea().GetRight()));
        size = this.sourceDocument.GetPage().GetSize();
        float height = LayoutMath.ScaleByFourteenPoint(LayoutMath.ApplyTwentyFourPercent(size.GetY() - this.sourceDocument.GetPage().GetLayout().GetPrintArea().GetBottom()));
        tx *= scaleFactor / 0.75f;
        ty *= flipFactor / 0.75f;

        FloatArrayValue4 region = new FloatArrayValue4();
        if (rotAngle == 90f)
        {
            this.regionOrigin = new Offset2D(height - (offsetY - ty), width - tx);
            this.regionSize = new Offset2D(0f, left);
        }
        else if ((rotAngle == 0f && sy < 0f) || rotAngle == 180f)
        {
            this.regionOrigin = new Offset2D(tx - left, height - (offsetY - ty));
            this.regionSize = new Offset2D(width, 0f);
        }
        else if (rotAngle == 270f)
        {
            float shift = this.sourceDocument.GetPage().GetLayout().GetPrintArea().GetHeight() * Math.Abs(flipFactor)
                - this.sourceDocument.GetPage().GetLayout().GetPrintArea().GetWidth() * Math.Abs(scaleFactor);
            this.regionOrigin = new Offset2D(offsetY - ty - shift, tx - left);
            this.regionSize = new Offset2D(0f, 0f);
        }
        else
        {
            this.regionOrigin = new Offset2D(tx - left, height - (offsetY - ty));
            this.regionSize = new Offset2D(width, 0f);
        }
        region.SetValues(new float[] { this.regionOrigin.GetX(), this.regionOrigin.GetY(), this.regionSize.GetX(), this.regionSize.GetY() });
        region.IsEnabled = true;
        this.itemCache.Append(region);

        if (rotAngle >= 360f)
        {
            rotAngle /= 360f;
        }
        CounterValue rotation = new CounterValue();
        rotation.SetNumber((int)rotAngle);
        rotation.IsEnabled = true;
        this.itemCache.Append(rotation);

        PatternDescriptor scale = new PatternDescriptor();
        scale.SetCoefficients(new float[] { 0f, sx * scaleFactor, 0f, sy * flipFactor });
        scale.SetKind(CadEnumType.Matrix);
        scale.IsEnabled = true;
        this.itemCache.Append(scale);

        FloatRect clip = FloatRect.Empty;
        FloatRect box = this.baseTransform.GetBoundingBox();
        if (!box.HasPositiveArea())
        {
            clip = this.baseTransform.GetBoundingBox();
            box = textTransform.GetBoundingBox();
            if (!box.HasPositiveArea())
            {
                clip = CadEntityVisitor.Combine(clip, textTransform.GetBoundingBox());
            }
        }
        else
        {
            clip = textTransform.GetBoundingBox();
        }
        if (!clip.HasPositiveArea())
        {
            FloatVectorEntry clipEntry = new FloatVectorEntry();
            clipEntry.SetValues(new float[] { clip.GetX() / 0.75f, clip.GetY() / 0.75f, (clip.GetX() + (float)clip.GetWidth()) / 0.75f, (clip.GetY() + (float)clip.GetHeight()) / 0.75f });
            clipEntry.IsEnabled = true;
            this.itemCache.Append(clipEntry);
        }
        return combined;
    }

    /// <summary>
    /// Counter values used by this class: 0 opens a path selection, 1 ends a path, and 2 commits
    /// the group.
    /// </summary>
    private void WriteCounter(int value)
    {
        CounterNode counter = new CounterNode();
        counter.SetNumber(value);
        counter.IsEnabled = true;
        this.itemCache.Append(counter);
    }

    /// <summary>
    /// The MoveTo record is an enabled two-float FloatArrayValue3.
    /// </summary>
    private void MoveTo(float x, float y)
    {
        FloatArrayValue3 move = new FloatArrayValue3();
        move.SetValues(new float[] { x, y });
        move.IsEnabled = true;
        this.itemCache.Append(move);
    }

    /// <summary>
    /// Returns the start of the first child. That child must be a curve or a polyline, and a
    /// polyline must have at least one point.
    /// </summary>
    private Offset2D GetFirstPoint(PathGeometry3 path)
    {
        NodeBase5 first = path[0];
        if (first is BezierSegment)
        {
            return ((BezierSegment)first).GetCurve().GetStartPoint().ToPointF();
        }
        if (first is PointSequence3)
        {
            return ((PointSequence3)first).GetPoints()[0].ToPointF();
        }
        throw new NotSupportedException(ResourceStrings2.GetString(-922806288) + first.GetType().FullName);
    }

    public AffineWrapper GetBaseTransform()
    {
        return this.baseTransform;
    }

    /// <summary>
    /// Null after ApplyTransformChange until BeginTransform, given a current transform, or
    /// CommitEdit sets it again.
    /// </summary>
    public AffineWrapper GetPendingTransform()
    {
        return this.pendingTransform;
    }

    public Offset2D GetRegionOrigin()
    {
        return this.regionOrigin;
    }

    public Offset2D GetRegionSize()
    {
        return this.regionSize;
    }

    public bool HasActiveState()
    {
        return this.isActive;
    }
}
