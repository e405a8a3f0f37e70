/// <summary>
/// Holds mutable interpreter state: a HintingInterpreter rounding mode, counters, an operand stack,
/// a function table, three direction vectors, three interpolators, origin and distance settings,
/// and two curve-point nodes with three aliases into them. The constructor sets defaults and
/// InitializeFromSource swaps in a new point set. ResetState restores the vectors, interpolators,
/// indices and width, style, zone and depth values. Clone carries the rest over and then calls
/// ResetState on the copy.
/// </summary>
class ViewportState4 {
    internal HintingInterpreter.RoundMode Rounding;
    internal int Counter;
    internal int Loop;
    internal bool IsClosed;
    /// <summary>
    /// Always four entries; the constructor zeroes them and Clone gives the copy its own array.
    /// </summary>
    internal double[] Offsets;
    internal OperandStack Stack = new OperandStack();
    internal System.Collections.Hashtable Functions = new System.Collections.Hashtable();
    internal DirectionVector RotationMatrix;
    internal DirectionVector ProjectionVector;
    internal Interpolator PrimaryInterpolator;
    internal Interpolator SecondaryInterpolator;
    internal DirectionVector TranslationMatrix;
    internal Interpolator TertiaryInterpolator;
    internal double ControlValueCutIn;
    internal double OriginX;
    internal double OriginY;
    internal bool AutoFlip;
    internal double MinimumDistance;
    internal int ReferencePoint;
    internal int SelectionIndex;
    internal int HoverIndex;
    internal PairedItem PrimaryNode;
    internal PairedItem SecondaryNode;
    /// <summary>
    /// Within this class, Current, Previous and Last are only ever assigned as references to
    /// SecondaryNode, never as separate objects.
    /// </summary>
    internal PairedItem CurrentNode;
    internal PairedItem PreviousNode;
    internal PairedItem LastNode;
    internal ushort StrokeWidth;
    internal ushort StrokeStyle;
    internal ushort ZonePointer;
    internal double Rotation;
    internal double Skew;
    internal double Elevation;
    internal ushort MaxDepth;
    internal ushort MinDepth;
    internal int Revision;
    /// <summary>
    /// Field initializers run before the constructor body, so this 1.0 is already set when the
    /// interpolators are created.
    /// </summary>
    internal double DefaultScale = 1.0;
    public ViewportState4() {
        this.Offsets = new double[4];
        for (int i = 0; i < 4; i++)
        {
            this.Offsets[i] = 0.0;
        }
        this.RotationMatrix = new DirectionVector();
        this.RotationMatrix.SetDirection(1.0, 0.0);
        this.ProjectionVector = new DirectionVector();
        this.ProjectionVector.SetDirection(1.0, 0.0);
        this.TranslationMatrix = new DirectionVector();
        this.TranslationMatrix.SetDirection(1.0, 0.0);
        // TertiaryInterpolator is left null here and only ResetState creates it, so a freshly
        // constructed instance has none.
        this.PrimaryInterpolator = new ScaledAccumulator2(this.DefaultScale);
        this.SecondaryInterpolator = new ScaledAccumulator2(this.DefaultScale);
        this.OriginY = 0.0;
        this.OriginX = 0.0;
        this.AutoFlip = true;
        this.MinimumDistance = 1.0;
        this.Loop = 1;
        this.ControlValueCutIn = 1.0625;
        this.OriginX = 0.0;
        this.OriginY = 0.0;
        this.IsClosed = false;
        this.MaxDepth = 9;
        this.MinDepth = 3;
        this.Revision = 0;
        this.Rounding = HintingInterpreter.RoundMode.ToGrid;
        this.SecondaryNode = new PairedItem(CurvePoints.Create());
        // PrimaryNode starts as a separate clone of the same points, while the three aliases share
        // SecondaryNode.
        this.PrimaryNode = (PairedItem)this.SecondaryNode.Clone();
        this.CurrentNode = this.SecondaryNode;
        this.PreviousNode = this.SecondaryNode;
        this.LastNode = this.SecondaryNode;
        this.StrokeWidth = 1;
        this.StrokeStyle = 1;
        this.ZonePointer = 1;
    }
    public void InitializeFromSource(DrawingModel source) {
        // The source must return CurvePoints or the cast throws. Only the nodes and the three
        // ushort settings are reset; all other state is kept.
        this.SecondaryNode = new PairedItem((CurvePoints)source.GetSource());
        this.PrimaryNode = (PairedItem)this.SecondaryNode.Clone();
        this.CurrentNode = this.SecondaryNode;
        this.PreviousNode = this.SecondaryNode;
        this.LastNode = this.SecondaryNode;
        this.StrokeWidth = 1;
        this.StrokeStyle = 1;
        this.ZonePointer = 1;
    }
    /// <summary>
    /// Leaves rounding, counters, stack, functions, offsets, origin, cut-in, distance, flags, nodes
    /// and the rotation, skew, elevation and revision values untouched.
    /// </summary>
    public void ResetState() {
        this.RotationMatrix.SetDirection(1.0, 0.0);
        this.ProjectionVector.SetDirection(1.0, 0.0);
        this.TranslationMatrix.SetDirection(1.0, 0.0);
        this.DefaultScale = 1.0;
        this.PrimaryInterpolator = new ScaledAccumulator2(this.DefaultScale);
        this.TertiaryInterpolator = new ScaledAccumulator2(this.DefaultScale);
        this.SecondaryInterpolator = new ScaledAccumulator2(this.DefaultScale);
        this.ReferencePoint = 0;
        this.SelectionIndex = 0;
        this.HoverIndex = 0;
        this.StrokeWidth = 1;
        this.StrokeStyle = 1;
        this.ZonePointer = 1;
        this.MaxDepth = 9;
        this.MinDepth = 3;
    }
    public ViewportState4 Clone() {
        // The constructor runs first and builds defaults, which the initializer then overwrites.
        // Stack and both nodes are rebuilt from the originals through their constructors, and
        // Hashtable.Clone is shallow, so the function entries themselves are shared.
        ViewportState4 copy = new ViewportState4 {
            Rounding = this.Rounding,
            Counter = this.Counter,
            Loop = this.Loop,
            IsClosed = this.IsClosed,
            Offsets = (double[])this.Offsets.Clone(),
            Stack = new OperandStack(this.Stack),
            Functions = (System.Collections.Hashtable)this.Functions.Clone(),
            ControlValueCutIn = this.ControlValueCutIn,
            OriginX = this.OriginX,
            OriginY = this.OriginY,
            AutoFlip = this.AutoFlip,
            MinimumDistance = this.MinimumDistance,
            PrimaryNode = new PairedItem(this.PrimaryNode),
            SecondaryNode = new PairedItem(this.SecondaryNode),
            Rotation = this.Rotation,
            Skew = this.Skew,
            Elevation = this.Elevation,
            Revision = this.Revision
        };
        // Re-points each alias by identity: an alias that was this instance's PrimaryNode becomes
        // the copy's PrimaryNode, and any other becomes the copy's SecondaryNode.
        copy.CurrentNode = object.ReferenceEquals(this.CurrentNode, this.PrimaryNode) ? copy.PrimaryNode : copy.SecondaryNode;
        copy.PreviousNode = object.ReferenceEquals(this.PreviousNode, this.PrimaryNode) ? copy.PrimaryNode : copy.SecondaryNode;
        copy.LastNode = object.ReferenceEquals(this.LastNode, this.PrimaryNode) ? copy.PrimaryNode : copy.SecondaryNode;
        // Because of this call, the vectors, interpolators, indices and the width, style, zone and
        // depth values are reset to defaults rather than copied.
        copy.ResetState();
        return copy;
    }
}
