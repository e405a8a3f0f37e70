/// <summary>
/// Holds several unrelated internal types from a spreadsheet library. GaugeRenderer draws a shape
/// by building a geometry from static path tables and one adjust value in a 21600-unit box, and
/// restores the graphics state when done. DataSequence and CharacterMapLookup work with key
/// material: the first stores eight big numbers as a version-zero sequence, and the second combines
/// a stored private key with a peer key through curve point arithmetic. RunCodeReader walks cursors
/// through a state machine that fills an accumulator and then sums part of it.
/// FallbackFontCollection looks up fonts in its own sources before a shared provider, and
/// FontMetricsBase derives column widths from digit glyph widths.
/// </summary>
internal sealed class GaugeRenderer : ShapeBase2 {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Drawing.Point[] pathPoints;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly ushort[] pathCommands;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Drawing.Point[] textBoxPoints;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] segmentTypes;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Guide[] guides;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int[] adjustValues = new int[] {
        1800
    };
    internal GaugeRenderer(Canvas a, float b, float e, ElementContext g) : base(a, b, e, g) {
    }
    internal override void Render() {
        // Each bound is cast to int, which drops the fraction toward zero; for example, 10.7
        // becomes 10. The float rectangle below is built from these truncated values.
        int left = (int) birh.rlq();
        int top = (int) birh.rlr();
        int width = (int) birh.rlo();
        int height = (int) birh.rlp();
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF((float) left, (float) top, (float) width, (float) height);
        // The state is saved before antialiasing is switched on, so that the restore at the end of
        // Render puts the caller's smoothing mode back.
        System.Drawing.Drawing2D.GraphicsState state = bird.lpx();
        bird.lpn(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);
        int adjustValue = 0;
        // Only the first adjustment is used. When the shape has none, 1800 is used, so the
        // geometry always receives exactly one adjust value.
        if (birh.rkv.amgj.Count > 0) {
            adjustValue = System.Convert.ToInt32(((ShapeAdjustment) birh.rkv.amgj[0]).aygm());
            adjustValues = new int[] {
                adjustValue
            };
        } else {
            adjustValues = new int[] {
                1800
            };
        }
        // The path tables are in a 21600 by 21600 coordinate space, which ShapeGeometry3 scales to
        // the bounds. The two int.MinValue arguments are passed unchanged.
        ShapeGeometry3 geometry = new ShapeGeometry3(pathPoints, pathCommands, segmentTypes, adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue, textBoxPoints);
        // When arxc reports true, the color is set to White before ShapeDrawing reads
        // birh.rlv().arxa() for the drawing.
        if (birh.rlv().arxc()) {
            birh.rlv().arwz(System.Drawing.Color.White);
        }
        // The shape kind is the raw value 85 cast to ShapeKind5, and the drawing uses the same
        // truncated bounds as the rectangle above.
        ShapeDrawing drawing = new ShapeDrawing((ShapeKind5)85, left, top, width, height, birh.rlw().nzp(), birh.rlw().nzt(), birh.rlv().arxa(), geometry);
        // The float from rls is handed to the drawing before the drawing call that follows.
        drawing.uet((float) birh.rls());
        drawing.uet(bird, birh, bounds);
        // Restores the state saved before drawing, which undoes the antialias setting even though
        // the drawing changed the graphics.
        bird.lpn(state);
    }
}
/// <summary>
/// Holds eight big numbers that are read from, and written back to, a nine-element sequence whose
/// first element is a zero version header.
/// </summary>
internal sealed class DataSequence : SerializableBase {
    private readonly BigNumber2 first;
    private readonly BigNumber2 second;
    private readonly BigNumber2 third;
    private readonly BigNumber2 fourth;
    private readonly BigNumber2 fifth;
    private readonly BigNumber2 sixth;
    private readonly BigNumber2 seventh;
    private readonly BigNumber2 eighth;
    /// <summary>
    /// Stores the eight values in order, with no checks, for callers that already hold the numbers.
    /// </summary>
    public DataSequence(BigNumber2 a, BigNumber2 b, BigNumber2 e, BigNumber2 g, BigNumber2 r, BigNumber2 t, BigNumber2 v, BigNumber2 x) {
        this.first = a;
        this.second = b;
        this.third = e;
        this.fourth = g;
        this.fifth = r;
        this.sixth = t;
        this.seventh = v;
        this.eighth = x;
    }
    [System.Obsolete("Use 'GetInstance' method(s) instead")]
    public DataSequence(ElementSet sequence) {
        // Element 0 is a version that must equal 0, or an ArgumentException is thrown. Elements 1
        // to 8 then fill the fields in order, and any further elements are ignored.
        if (((Header) sequence[0]).abwx().anwg() != 0) {
            throw new System.ArgumentException(StringPool.Lookup(-188346289));
        }
        this.first = ((Header) sequence[1]).abwx();
        this.second = ((Header) sequence[2]).abwx();
        this.third = ((Header) sequence[3]).abwx();
        this.fourth = ((Header) sequence[4]).abwx();
        this.fifth = ((Header) sequence[5]).abwx();
        this.sixth = ((Header) sequence[6]).abwx();
        this.seventh = ((Header) sequence[7]).abwx();
        this.eighth = ((Header) sequence[8]).abwx();
    }
    /// <summary>
    /// Builds an ElementSet from the source, honoring the explicit flag, and then goes through the
    /// object overload.
    /// </summary>
    public static DataSequence Create(Source source, bool isExplicit) {
        return Create(ElementSet.FromAsn1Object(source, isExplicit));
    }
    /// <summary>
    /// Null gives null. An existing DataSequence is returned as the same instance, and any other
    /// value is turned into an ElementSet and parsed by the version-checking constructor.
    /// </summary>
    public static DataSequence Create(object value) {
        if (value == null) {
            return null;
        }
        if (value is DataSequence) {
            return (DataSequence) value;
        }
        return new DataSequence(ElementSet.FromObject(value));
    }
    public BigNumber2 GetFirst() {
        return this.first;
    }
    public BigNumber2 GetSecond() {
        return this.second;
    }
    public BigNumber2 GetThird() {
        return this.third;
    }
    public BigNumber2 GetFourth() {
        return this.fourth;
    }
    public BigNumber2 GetFifth() {
        return this.fifth;
    }
    public BigNumber2 GetSixth() {
        return this.sixth;
    }
    public BigNumber2 GetSeventh() {
        return this.seventh;
    }
    public BigNumber2 GetEighth() {
        return this.eighth;
    }
    /// <summary>
    /// Writes a leading Header(0) before the eight values, so the output passes the version check
    /// in the ElementSet constructor when it is read back.
    /// </summary>
    public override Asn1Object GetIdentity() {
        return new DerSequence(new SerializableBase[] {
            new Header(0),
            new Header(this.GetFirst()),
            new Header(GetSecond()),
            new Header(GetThird()),
            new Header(GetFourth()),
            new Header(GetFifth()),
            new Header(GetSixth()),
            new Header(GetSeventh()),
            new Header(GetEighth())
        });
    }
}
/// <summary>
/// Adapts a Workbook3 to the EvalContext2 overrides. It reports itself as writable and gives the
/// default kind.
/// </summary>
internal sealed class ReferenceHolder : EvalContext2 {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [TrackedAttribute()]
    internal readonly Workbook3 Source;
    public ReferenceHolder(Workbook3 a) : base() {
        this.Source = a;
    }
    /// <summary>
    /// Returns the default value of ValueKind10, which is its zero value.
    /// </summary>
    public override ValueKind10 ReadKind() {
        return default(ValueKind10);
    }
    public override bool IsReadOnly() {
        return false;
    }
    public override Workbook GetSourceInfo() {
        return this.Source.bcwg();
    }
    public override Workbook3 GetSource() {
        return this.Source;
    }
    /// <summary>
    /// True exactly when the workbook returned by bcwg is not in legacy compatibility, so the
    /// answer follows that workbook's current setting on every call.
    /// </summary>
    public override bool HasPending() {
        return !this.Source.bcwg().IsLegacyCompatibility();
    }
}
/// <summary>
/// Save options that set the target format to DocumentFormat.Pptx.
/// </summary>
internal sealed class ToggleOptions : BaseWriter {
    internal bool Flagged;
    internal bool Marked;
    internal Mode marker;
    /// <summary>
    /// Starts as the fjd value 1, cast from an integer.
    /// </summary>
    internal fjd Mode = (fjd) 1;
    /// <summary>
    /// A new RenderOptions5 is created here, so every constructor that chains to this one starts
    /// with its own render options.
    /// </summary>
    public ToggleOptions() : base() {
        this.barr = DocumentFormat.Pptx;
        this.Flagged = false;
        this.aeuz = new RenderOptions5();
    }
    /// <summary>
    /// Chains to the parameterless constructor to get the render options and defaults, then
    /// replaces only Flagged.
    /// </summary>
    public ToggleOptions(bool flagged) : this() {
        this.barr = DocumentFormat.Pptx;
        this.Flagged = flagged;
    }
    /// <summary>
    /// Returns a new instance with default values. The overload below copies values into an
    /// instance like this one.
    /// </summary>
    internal override SaveOptions mgi() {
        return new ToggleOptions();
    }
    /// <summary>
    /// The base copy runs first. Then only Flagged is taken from another ToggleOptions, and Marked,
    /// marker and Mode keep this instance's values.
    /// </summary>
    internal override void mgi(SaveOptions options) {
        base.mgi(options);
        if (options is ToggleOptions) {
            ToggleOptions other = (ToggleOptions) options;
            this.Flagged = other.Flagged;
        }
    }
    public bool GetMarked() {
        return this.Marked;
    }
    public void SetMarked(bool value) {
        this.Marked = value;
    }
    public Mode GetMarker() {
        return this.marker;
    }
    /// <summary>
    /// The SetMarked overloads are chosen by argument type: a bool sets Marked, a Mode sets marker,
    /// and an fjd sets Mode.
    /// </summary>
    public void SetMarked(Mode value) {
        this.marker = value;
    }
    public fjd GetMode() {
        return this.Mode;
    }
    public void SetMarked(fjd value) {
        this.Mode = value;
    }
}
/// <summary>
/// A plain holder of level values whose fields are read and written directly.
/// </summary>
internal sealed class LevelSettings {
    internal byte Width;
    internal byte Height;
    internal byte[] Buffer;
    internal short Threshold;
    internal int Step;
    internal byte Level;
    internal byte Phase;
    internal byte Flags;
    /// <summary>
    /// Buffer is not allocated here and stays null until CopyFrom runs.
    /// </summary>
    internal LevelSettings() : base() {
        this.Width = 5;
        this.Height = 5;
        this.Threshold = 255;
        this.Step = 1;
        this.Level = 0;
        this.Phase = 0;
        this.Flags = 0;
    }
    /// <summary>
    /// Copies the fields from other, except that Step is set to 0 rather than copied. Buffer gets a
    /// new 16-byte array, so the two instances never share it. other.Buffer must be non-null and
    /// hold at least 16 bytes, or Array.Copy throws.
    /// </summary>
    internal void CopyFrom(LevelSettings other) {
        this.Width = other.Width;
        this.Height = other.Height;
        this.Threshold = other.Threshold;
        this.Step = 0;
        this.Level = other.Level;
        this.Phase = other.Phase;
        this.Flags = other.Flags;
        this.Buffer = new byte[16];
        System.Array.Copy(other.Buffer, 0, this.Buffer, 0, 16);
    }
}
internal sealed class ArrowLineCap : LabelRenderer {
    /// <summary>
    /// Changes the first matrix in place so that it places the cap at the last point of the path.
    /// The list must hold at least one matrix, and points must hold at least two entries.
    /// </summary>
    protected override void DrawPath(System.Drawing.PointF[] points, float offsetX, float offsetY, System.Collections.Generic.List<System.Drawing.Drawing2D.Matrix> matrices, float unusedX, float unusedY, float angle, bool autoRotate, float scale) {
        System.Drawing.Drawing2D.Matrix matrix = matrices[0];
        // The last two points give the direction of the final segment, where the cap sits.
        System.Drawing.PointF endPoint = points[points.Length - 1];
        System.Drawing.PointF previousPoint = points[points.Length - 2];
        // With autoRotate set, the given angle is replaced by the slope of the final segment in
        // degrees. For example, from (0,0) to (1,1), Atan2(1,1) is 45 degrees.
        if (autoRotate) {
            float deltaX = endPoint.X - previousPoint.X;
            angle = (float) (System.Math.Atan2(endPoint.Y - previousPoint.Y, (double) deltaX) * 180 / System.Math.PI);
        }
        // Each System.Drawing Matrix call prepends by default, so points are shifted by the offset
        // first, then scaled, then rotated, then moved to the end point. The offset is therefore
        // in the cap's unscaled, unrotated units.
        matrix.Translate(endPoint.X, endPoint.Y);
        matrix.Rotate(angle);
        matrix.Scale(scale, scale);
        matrix.Translate(offsetX, offsetY);
    }
    /// <summary>
    /// Returns the key from the string pool. The base class uses it to tell this cap apart from
    /// others.
    /// </summary>
    protected override string GetLookupKey() {
        return StringPool.Lookup(-187936638);
    }
}
/// <summary>
/// Keeps a private-key Endpoint and uses it, together with a peer's key, to produce a BigNumber2
/// through point arithmetic on a shared curve.
/// </summary>
internal class CharacterMapLookup : IMessageQueue {
    protected internal Endpoint Typeface;
    /// <summary>
    /// A wrapper is unwrapped with zbc first. Any other type that is not an Endpoint makes the cast
    /// throw InvalidCastException.
    /// </summary>
    public virtual void Enqueue(CipherParameters parameters) {
        if (parameters is AuthOptionsWrapper) {
            parameters = ((AuthOptionsWrapper) parameters).zbc();
        }
        this.Typeface = (Endpoint) parameters;
    }
    /// <summary>
    /// Rounds the curve value from lty up to whole groups of 8. For example, 256 gives 32 and 521
    /// gives (521 + 7) / 8 = 66. Enqueue must run first, because Typeface is used here.
    /// </summary>
    public virtual int GetPendingCount() {
        return (this.Typeface.auec().cagx().lty() + 7) / 8;
    }
    /// <summary>
    /// Needs Enqueue to have stored the private key. The peer parameters must be a KeyedAlgorithm
    /// built on an equal curve.
    /// </summary>
    public virtual BigNumber2 Peek(CipherParameters parameters) {
        KeyedAlgorithm publicKey = (KeyedAlgorithm) parameters;
        CurveParameters2 curve = this.Typeface.auec();
        // Keys on different curves are rejected before any point arithmetic is done.
        if (!curve.Equals(publicKey.auec())) {
            throw new System.InvalidOperationException(StringPool.Lookup(-188409790));
        }
        BigNumber2 privateValue = this.Typeface.ztk();
        // The peer point is rebuilt on this curve, and a point for which brre is true is rejected.
        IPoint point = nm.ncl(curve.cagx(), publicKey.GetKey());
        if (point.brre()) {
            throw new System.InvalidOperationException(StringPool.Lookup(-188409796));
        }
        // When the cofactor differs from BigNumber2.anva, both the private value and the point are
        // transformed before the multiplication, so both sides of the exchange get the same
        // result.
        BigNumber2 cofactor = curve.caha();
        if (!cofactor.Equals(BigNumber2.anva)) {
            privateValue = curve.cahb().anwk(privateValue).anwa(curve.cagz());
            point = nm.nck(point, cofactor);
        }
        // The product from nvx goes through brrd. A result for which brre is true would give no
        // usable value, so it throws.
        IPoint result = point.nvx(privateValue).brrd();
        if (result.brre()) {
            throw new System.InvalidOperationException(StringPool.Lookup(-188409618));
        }
        // Only one value of the resulting point is returned, taken through brqv and lli.
        return result.brqv().lli();
    }
}
/// <summary>
/// Moves cursors over cells and fills accumulator slots by row, then returns the sum of the slots
/// from leftBound to rightBound. Helper calls that return true end the search early with aivs.
/// </summary>
internal sealed class RunCodeReader : BoundedSolver {
    private readonly int targetColumn;
    private readonly int columnCount;
    private readonly bool isLastColumn;
    /// <summary>
    /// Column of the cell under the cursor, refreshed for each visited cell before it is compared
    /// with targetColumn.
    /// </summary>
    private int column;
    /// <summary>
    /// Position within the current row, counted from 0. It wraps to 0 after columnCount steps, and
    /// atjs then moves to the next row.
    /// </summary>
    private int columnOffset;
    public RunCodeReader(ICursor[] a, EvalContext b, int e, int g, int r, int t, int v) : base(a, b, e, g, t) {
        this.targetColumn = r;
        this.columnCount = v;
        // True when the target is the final column. For example, with 4 columns and target 3, a
        // hit on the target also ends the row.
        this.isLastColumn = targetColumn == columnCount - 1;
    }
    /// <summary>
    /// Called at the start of each outer pass, so every cursor begins with a column offset of 0 on
    /// top of the base reset.
    /// </summary>
    protected override void ResetState() {
        base.ResetState();
        this.columnOffset = 0;
    }
    /// <summary>
    /// When aivp or aivl is set, the slot at row atjr is overwritten with aivq. Otherwise it is
    /// multiplied: a slot holding 3 with aivq 4 becomes 12. Compute sets aivl to true before the
    /// loop.
    /// </summary>
    private void Accumulate() {
        if (this.aivp || this.aivl) {
            this.accumulator[this.atjr] = this.aivq;
        } else {
            this.accumulator[this.atjr] *= this.aivq;
        }
    }
    /// <summary>
    /// The outer loop runs once for each entry of aivj, indexed by aivk. The inner loop visits
    /// every cell of cursor aivr. Three states are kept in aivm, aivn and neither, and they are
    /// handled separately for the aivo and non-aivo cases.
    /// </summary>
    public override Cell2 Compute() {
        this.aivk = 0;
        this.aivl = true;
        while (this.aivk < this.aivj.Length) {
            this.ResetState();
            while (this.aivr.MoveNext()) {
                if (this.aivo) {
                    if (this.aivm) {
                        // Rows are made relative by subtracting minOffset, so they can be compared
                        // with leftBound, rightBound and accumulator indexes.
                        this.atjr = this.aivr.CurrentRow() - this.minOffset;
                        if (this.atjr > this.atjs) {
                            if (this.aivw()) {
                                return this.aivs;
                            }
                            // When the column offset has already moved past the target, the
                            // expected row is moved forward by one before the bounds are checked.
                            if (this.columnOffset > this.targetColumn) {
                                this.atjs++;
                            }
                            // A row past rightBound leaves the window, and either aivy or
                            // AdvanceWindow may end the search.
                            if (this.atjr > this.rightBound) {
                                if (this.aivy() || this.AdvanceWindow()) {
                                    return this.aivs;
                                }
                                continue;
                            } else if (this.atjr > this.atjs) {
                                this.CommitRun();
                            }
                            this.column = this.aivr.CurrentColumn();
                        } else {
                            this.column = this.aivr.CurrentColumn();
                            if (this.column > this.columnOffset) {
                                if (this.aivw()) {
                                    return this.aivs;
                                }
                            }
                        }
                        // Reaching the target column records a value, after aivx has had the
                        // chance to stop the search.
                        if (this.column == this.targetColumn) {
                            if (this.aivx()) {
                                return this.aivs;
                            }
                            this.RecordValue();
                            if (this.aivo) {
                                // When the target is the last column, a hit completes the row, so
                                // the expected row moves on and the offset resets. Otherwise the
                                // offset moves one column.
                                if (this.isLastColumn) {
                                    this.atjs++;
                                    this.columnOffset = 0;
                                } else {
                                    this.columnOffset++;
                                }
                                // At the last row of the window, the state switches from aivm to
                                // aivn, and atjs is shifted back by minOffset.
                                if (this.atjr == this.rightBound) {
                                    this.aivm = false;
                                    this.aivn = true;
                                    this.atjs += this.minOffset;
                                }
                            } else if (this.atjr == this.rightBound) {
                                this.aivm = false;
                                this.aivn = true;
                            }
                        } else {
                            if (this.aivy()) {
                                return this.aivs;
                            }
                            // Cells at or after the target column feed the current slot through
                            // Accumulate. Earlier columns in the row are skipped.
                            if (this.column >= this.targetColumn) {
                                this.Accumulate();
                                if (this.aivo) {
                                    this.columnOffset++;
                                    // The offset wraps after columnCount cells. For example, with
                                    // 3 columns, offsets 0, 1 and 2 are followed by 0 and a row
                                    // increment. The last-column case already moved on the hit.
                                    if (!this.isLastColumn && this.columnOffset == this.columnCount) {
                                        this.atjs++;
                                        this.columnOffset = 0;
                                    }
                                    if (this.atjr == this.rightBound) {
                                        this.aivm = false;
                                        this.aivn = true;
                                        this.atjs += this.minOffset;
                                    }
                                } else if (this.atjr == this.rightBound) {
                                    this.aivm = false;
                                    this.aivn = true;
                                }
                            }
                        }
                    } else if (this.aivn) {
                        // In the finished state, a cell ahead of the expected position goes to
                        // aivw. Otherwise the expected position moves forward, wrapping at
                        // columnCount.
                        if (this.columnOffset < this.aivr.CurrentColumn() || this.atjs < this.aivr.CurrentRow()) {
                            if (this.aivw()) {
                                return this.aivs;
                            }
                        } else {
                            this.columnOffset++;
                            if (this.columnOffset == this.columnCount) {
                                this.atjs++;
                                this.columnOffset = 0;
                            }
                        }
                        if (this.aivy()) {
                            return this.aivs;
                        }
                    } else {
                        // Initial state: absolute row and column are read, because no position has
                        // been fixed yet.
                        this.atjr = this.aivr.CurrentRow();
                        this.column = this.aivr.CurrentColumn();
                        if (this.columnOffset < this.column || this.atjs < this.atjr) {
                            if (this.aivw()) {
                                return this.aivs;
                            }
                            // A cell to the right of the target counts toward the next row.
                            if (this.column > this.targetColumn) {
                                this.atjr++;
                            }
                            // Rows below atjo are ignored apart from the aivy check. Later rows
                            // are made relative before the window comparison.
                            if (this.atjr >= this.atjo) {
                                this.atjr -= this.minOffset;
                                if (this.atjr > this.rightBound) {
                                    if (this.aivy()) {
                                        return this.aivs;
                                    }
                                    this.atjs = this.leftBound;
                                    if (this.AdvanceWindow()) {
                                        return this.aivs;
                                    }
                                } else if (this.column == this.targetColumn) {
                                    if (this.aivx()) {
                                        return this.aivs;
                                    }
                                    if (this.atjr == this.rightBound) {
                                        // A single hit on the last row, with aivp set and aivt
                                        // equal to 0, is handed to aivu and ends the search.
                                        if (this.aivp && this.aivt == 0) {
                                            this.aivu();
                                            return this.aivs;
                                        }
                                        this.aivn = true;
                                        this.atjs = this.leftBound;
                                        this.CommitRun();
                                        this.RecordValue();
                                    } else {
                                        this.aivm = true;
                                        this.atjs = this.leftBound;
                                        this.CommitRun();
                                        this.RecordValue();
                                        this.atjs++;
                                    }
                                } else {
                                    if (this.aivy()) {
                                        return this.aivs;
                                    }
                                    this.atjs = this.leftBound;
                                    this.CommitRun();
                                    this.aivm = true;
                                }
                            } else if (this.aivy()) {
                                return this.aivs;
                            }
                        } else if (this.atjr == this.atjo) {
                            if (this.column == this.targetColumn) {
                                if (this.aivx()) {
                                    return this.aivs;
                                }
                                // A window one slot wide is handed to HandleZeroCell instead of
                                // the normal recording path.
                                if (this.rightBound == this.leftBound) {
                                    if (this.HandleZeroCell()) {
                                        return this.aivs;
                                    }
                                } else {
                                    this.aivm = true;
                                    this.RecordValue();
                                }
                            } else {
                                if (this.aivy()) {
                                    return this.aivs;
                                }
                                this.aivm = true;
                            }
                            this.columnOffset++;
                            this.atjs = this.leftBound;
                        } else {
                            if (this.aivy()) {
                                return this.aivs;
                            }
                            this.columnOffset++;
                            if (this.columnOffset == this.columnCount) {
                                this.atjs++;
                                this.columnOffset = 0;
                            }
                        }
                    }
                } else if (this.aivm) {
                    // Non-aivo case in the aivm state: the relative row decides whether the cursor
                    // has moved to a new row or is still on the current one.
                    this.atjr = this.aivr.CurrentRow() - this.minOffset;
                    if (this.atjr > this.atjs) {
                        if (this.atjr > this.rightBound) {
                            if (this.aivy() || this.AdvanceWindow()) {
                                return this.aivs;
                            }
                        } else {
                            this.column = this.aivr.CurrentColumn();
                            if (this.column == this.targetColumn) {
                                if (this.aivx()) {
                                    return this.aivs;
                                }
                                // CommitRun runs before RecordValue, so the rows between the last
                                // slot and this one are dealt with before the new value is stored.
                                this.CommitRun();
                                this.RecordValue();
                                if (this.atjr == this.rightBound) {
                                    this.aivm = false;
                                    this.aivn = true;
                                } else {
                                    this.atjs++;
                                }
                            } else {
                                if (this.aivy()) {
                                    return this.aivs;
                                }
                                // A non-target cell to the right of the target moves the row on by
                                // one before CommitRun runs.
                                if (this.column > this.targetColumn) {
                                    this.atjr++;
                                }
                                this.CommitRun();
                                if (this.atjr >= this.rightBound) {
                                    this.aivm = false;
                                    this.aivn = true;
                                } else {
                                    this.atjs++;
                                }
                            }
                        }
                    } else {
                        this.column = this.aivr.CurrentColumn();
                        if (this.column == this.targetColumn) {
                            if (this.aivx()) {
                                return this.aivs;
                            }
                            this.RecordValue();
                            if (this.atjr == this.rightBound) {
                                this.aivm = false;
                                this.aivn = true;
                            } else {
                                this.atjs++;
                            }
                        } else {
                            if (this.aivy()) {
                                return this.aivs;
                            }
                            // On the current row, only columns to the right of the target go to
                            // Accumulate.
                            if (this.column > this.targetColumn) {
                                this.Accumulate();
                                if (this.atjr == this.rightBound) {
                                    this.aivm = false;
                                    this.aivn = true;
                                } else {
                                    this.atjs++;
                                }
                            }
                        }
                    }
                } else if (this.aivn) {
                    if (this.aivy()) {
                        return this.aivs;
                    }
                } else {
                    // Non-aivo initial state: rows before atjo are skipped, and the first row at
                    // or after it fixes the start of the run at leftBound.
                    this.atjr = this.aivr.CurrentRow();
                    if (this.atjr >= this.atjo) {
                        this.atjr -= this.minOffset;
                        if (this.atjr > this.rightBound) {
                            if (this.aivy()) {
                                return this.aivs;
                            }
                            // With aivp set, a row past the window ends the search through aivu
                            // instead of moving the window.
                            if (this.aivp) {
                                this.aivu();
                                return this.aivs;
                            }
                            this.atjs = this.leftBound;
                            this.AdvanceWindow();
                        } else {
                            this.column = this.aivr.CurrentColumn();
                            if (this.column == this.targetColumn) {
                                if (this.aivx()) {
                                    return this.aivs;
                                }
                                if (this.atjr == this.rightBound) {
                                    if (this.aivp && this.aivt == 0) {
                                        this.aivu();
                                        return this.aivs;
                                    }
                                    this.atjs = this.leftBound;
                                    this.CommitRun();
                                    this.RecordValue();
                                    this.aivn = true;
                                } else {
                                    this.atjs = this.leftBound;
                                    this.CommitRun();
                                    this.RecordValue();
                                    this.atjs++;
                                    this.aivm = true;
                                }
                            } else {
                                if (this.aivy()) {
                                    return this.aivs;
                                }
                                // A cell to the right of the target belongs to the next row. If
                                // that row falls past the window, the window is moved, and the
                                // rest of this cell's handling is skipped.
                                if (this.column > this.targetColumn) {
                                    this.atjr++;
                                    if (this.atjr > this.rightBound) {
                                        if (this.aivp) {
                                            this.aivu();
                                            return this.aivs;
                                        }
                                        this.atjs = this.leftBound;
                                        this.AdvanceWindow();
                                        continue;
                                    }
                                }
                                this.atjs = this.leftBound;
                                this.CommitRun();
                                this.aivm = true;
                            }
                        }
                    } else if (this.aivy()) {
                        return this.aivs;
                    }
                }
            }
            // Reached after the cursor runs out. NextStart may end the search; otherwise the next
            // entry of aivj is used.
            if (this.NextStart()) {
                return this.aivs;
            }
            this.aivk++;
        }
        // Reached only when every aivj entry has been passed without an early return. The sum
        // covers the accumulator from leftBound, with rightBound + 1 passed as the end argument.
        return new NumberValue(StatisticsHelper.Sum(this.accumulator, this.leftBound, this.rightBound + 1));
    }
}
/// <summary>
/// Serves fonts from its own FontManager. When useSystemFallback is set, it turns to the provider
/// from kam.cbuo() for any request that the local manager cannot satisfy.
/// </summary>
internal sealed class FallbackFontCollection : FontProvider {
    private FontManager fontManager;
    private bool useSystemFallback;
    /// <summary>
    /// Copy of the constructor's sources. GetPrivateFontCollection uses it to decide whether a
    /// source belongs to this collection.
    /// </summary>
    private System.Collections.ArrayList sources;
    internal FallbackFontCollection(FileSourceBase[] a, bool b) : base() {
        this.fontManager = new FontManager(a);
        this.sources = new System.Collections.ArrayList();
        foreach (FileSourceBase source in a) {
            this.sources.Add(source);
        }
        this.useSystemFallback = b;
    }
    protected override FontManager GetFontFamily() {
        return this.fontManager;
    }
    /// <summary>
    /// A local lookup comes first. When it gives null and fallback is off, null is returned to the
    /// caller.
    /// </summary>
    public override TextMeasurer4 GetFont(string a, System.Drawing.FontStyle b, bool e) {
        TextMeasurer4 font = TryGetFont(a, b, e);
        if (font == null) {
            if (this.useSystemFallback) {
                font = kam.cbuo().GetFont(a, b, e);
            }
        }
        return font;
    }
    [ToggleAttribute(false)]
    private TextMeasurer4 TryGetFont(string a, System.Drawing.FontStyle b, bool e) {
        TextMeasurer4 font = null;
        try {
            font = this.GetFontFamily().GetFont(this.GetFontFamily().ResolveAlias(a), b, e);
        } catch {
            font = null;
        }
        return font;
    }
    /// <summary>
    /// The local probe only decides where to go. When it finds a font, the font is looked up again
    /// by GetFontWithFallback rather than reused.
    /// </summary>
    public override TextMeasurer4 GetFontByName(string a, System.Drawing.FontStyle b, bool e) {
        if (this.useSystemFallback) {
            if (this.TryGetFont(a, b, e) == null) {
                return kam.cbuo().GetFontByName(a, b, e);
            }
        }
        return this.GetFontFamily().GetFontWithFallback(a, b, e);
    }
    /// <summary>
    /// The probe uses style e with the flag false, and the size plays no part in choosing between
    /// the local and shared providers.
    /// </summary>
    public override FontHandle GetFontWithSize(string a, float b, System.Drawing.FontStyle e) {
        if (this.useSystemFallback) {
            if (this.TryGetFont(a, e, false) == null) {
                return kam.cbuo().GetFontWithSize(a, b, e);
            }
        }
        return this.GetFontFamily().GetSizedFont(a, b, e);
    }
    /// <summary>
    /// Sources that were not given to the constructor go to the shared provider when fallback is
    /// on. All others are loaded by the local manager.
    /// </summary>
    public override System.Drawing.Text.PrivateFontCollection GetPrivateFontCollection(FileSourceBase a) {
        if (this.useSystemFallback) {
            if (!this.sources.Contains(a)) {
                return kam.cbuo().GetPrivateFontCollection(a);
            }
        }
        return this.GetFontFamily().LoadPrivateFont(a);
    }
    /// <summary>
    /// Searches local fonts first. The shared provider is asked only when the search gives null and
    /// fallback is on.
    /// </summary>
    public override TextMeasurer4 GetFontBySize(System.Drawing.FontStyle a, int b) {
        TextMeasurer4 e = this.GetFontFamily().FindFontForCharacter(a, b);
        if (!this.useSystemFallback || e != null) {
            return e;
        }
        return kam.cbuo().GetFontBySize(a, b);
    }
    public override TextMeasurer4 GetFontByFamily(System.Drawing.FontStyle a, string b) {
        TextMeasurer4 e = this.GetFontFamily().FindFontForText(a, b);
        if (!this.useSystemFallback || e != null) {
            return e;
        }
        return kam.cbuo().GetFontByFamily(a, b);
    }
    [ToggleAttribute(false)]
    public override string ResolveFamilyName(string a) {
        if (this.useSystemFallback) {
            if (this.TryGetFont(a, System.Drawing.FontStyle.Regular, false) == null) {
                return kam.cbuo().ResolveFamilyName(a);
            }
        }
        return this.GetFontFamily().ResolveAlias(a);
    }
}
/// <summary>
/// Common state and measuring helpers for width calculations. Subclasses supply the abstract
/// MeasureLine overloads and use the digit-width helpers.
/// </summary>
internal abstract class FontMetricsBase {
    internal System.Collections.ArrayList Items;
    internal float MinWidth;
    internal float MaxWidth;
    internal float Spacing;
    internal float Offset;
    internal float Shift;
    protected System.Drawing.SizeF Size;
    internal float Tracking;
    protected float Zoom;
    protected double[] Weights;
    internal bool Visible;
    internal ReportVisitor Layout;
    internal LayoutContext Format;
    protected bool Wrapped;
    protected bool[] Options;
    protected float Padding;
    protected float Margin;
    internal RenderOptions5 Cache;
    /// <summary>
    /// Read once, when the type is first used, so later DPI changes do not affect it.
    /// </summary>
    protected static float PixelScale = DpiHelper.GetDpi();
    protected abstract float MeasureLine(double value, float size);
    [ToggleAttribute(true)]
    protected abstract float MeasureLine(TextMeasurer4 measurer, int glyph, float size);
    [ToggleAttribute(true)]
    protected abstract float MeasureLine(TextMeasurer4 measurer, string text, float size);
    [ToggleAttribute(true)]
    internal abstract void MeasureLine();
    protected FontMetricsBase(bool wrapped, bool[] options, float padding, float margin, LayoutContext format, float zoom, double[] weights) {
        this.Wrapped = wrapped;
        this.Options = options;
        this.Padding = padding;
        this.Margin = margin;
        this.Weights = weights;
        this.Zoom = zoom;
        this.Format = format;
        this.Items = new System.Collections.ArrayList();
        this.Size = new System.Drawing.SizeF();
    }
    /// <summary>
    /// Converts points to pixels at 96 DPI with rounding: 11 pt gives (11·20·96 + 720) / 1440 ≈
    /// 15.17, which becomes 15. The negation and Abs leave a positive height for the glyph lookup.
    /// </summary>
    public static int MeasureDigitWidth(string fontName, float size, System.Drawing.FontStyle style) {
        int pixelHeight = (int) ((size * 20 * 96 + 720) / 1440);
        pixelHeight = ~pixelHeight + 1;
        int[] digitWidths = new int[10];
        TextMeasurer4 font = FontCatalog2.awxp().GetFontByName(fontName, style, false);
        // Character codes 48 to 57 are the digits 0 to 9. Each digit's value from GetTag goes into
        // its own slot.
        for (int digit = 48; digit < 58; digit++) {
            GlyphMetrics metrics = font.GetGlyphBox(System.Math.Abs(pixelHeight), digit, (int) size);
            digitWidths[digit - 48] = metrics.GetTag();
        }
        int total = 0;
        for (int index = 0; index < 10; index++) {
            total += digitWidths[index];
        }
        // The average rounds up: a total of 301 gives 31. The next line divides by 4, also
        // rounding up, scales by PixelScale over the default DPI, and rounds to nearest. An
        // average of 30 gives 8, and with equal DPIs 8.5 truncates to 8.
        int average = (total + 9) / 10;
        return (int) ((average + 3) / 4 * PixelScale / DpiHelper.GetDefaultDpi() + 0.5);
    }
    /// <summary>
    /// A fixed width from the lookup table wins whenever it exceeds -1. Otherwise the result is
    /// twice the digit width plus 1; for example, 8 gives 17.
    /// </summary>
    protected virtual float MeasureTextHeight(string fontName, float size, System.Drawing.FontStyle style) {
        float fixedWidth = WidthAdjuster.LookupFixedWidth(fontName, size, this.Zoom);
        if (fixedWidth > -1) {
            return fixedWidth;
        }
        return 2 * MeasureDigitWidth(fontName, size, style) + 1;
    }
    /// <summary>
    /// Starts from the measurer's baseline offset for the size and adjusts it for the run's style,
    /// zoom, layout and format.
    /// </summary>
    protected virtual float MeasureLine(TextMeasurer4 measurer, float size, TextRun2 run) {
        return WidthAdjuster.AdjustWidthForStyle(measurer.GetBaselineOffset(size), run.bggw, this.Zoom, this.Layout, this.Format);
    }
    protected virtual float MeasureLine(TextMeasurer4 measurer, TextRun2 run) {
        // Returns the height of a pooled sample string measured with the run's font settings, so
        // the result does not depend on the run's text.
        return TextMeasurer4.MeasureString(run.bggw.tjc(), (float) run.bggw.tjf(), StringPool.Lookup(-187699752), run.bggw.tjs()).Height;
    }
}
