[TagAttribute]
internal sealed partial class CurveDataRecord : IKernelConfig
{
    private System.Collections.Generic.List<double> controlPoints;
    private BindablePoint weightDataPoint;
    private BindablePoint knotDataPoint;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CurveDataRecord" /> class.
    /// </summary>
    public CurveDataRecord()
    {
        this.toleranceValue = new DoubleProperty();
        this.weightDataPoint = new BindablePoint();
        this.knotDataPoint = new BindablePoint();
        this.degreeValue = new ShortProperty();
        this.controlPoints = new System.Collections.Generic.List<double>();
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets number of points in the control point list.
    /// </summary>
    /// <returns>Number of points in the control point list.</returns>
    public short GetIndex()
    {
        return this.degreeValue.Value;
    }

    /// <summary>
    /// Sets number of points in the control point list.
    /// </summary>
    /// <param name="value">Number of points in the control point list.</param>
    public void SetIndex(short value)
    {
        this.degreeValue.Value = value;
        this.controlPoints.Capacity = value;
    }

    /// <summary>
    /// Gets the control points.
    /// </summary>
    /// <returns>The control points.</returns>
    public System.Collections.Generic.List<double> GetValues()
    {
        return this.controlPoints;
    }

    /// <summary>
    /// Sets the control points.
    /// </summary>
    /// <param name="value">The control points.</param>
    public void SetValues(System.Collections.Generic.List<double> value)
    {
        this.controlPoints = value;
        this.SetIndex((short)this.controlPoints.Count);
    }

    /// <summary>
    /// Gets the degree.
    /// </summary>
    /// <returns>The degree.</returns>
    public double GetWeight()
    {
        return this.toleranceValue.Value;
    }

    /// <summary>
    /// Sets the degree.
    /// </summary>
    /// <param name="value">The degree.</param>
    public void SetWeight(double value)
    {
        this.toleranceValue.Value = value;
    }

    /// <summary>
    /// Gets the weight data point.
    /// </summary>
    /// <returns>The weight data point.</returns>
    public BindablePoint GetPalette()
    {
        return this.weightDataPoint;
    }

    /// <summary>
    /// Sets the weight data point.
    /// </summary>
    /// <param name="value">The weight data point.</param>
    public void SetPalette(BindablePoint value)
    {
        this.weightDataPoint = value;
    }

    /// <summary>
    /// Gets the knot data point.
    /// </summary>
    /// <returns>The knot data point.</returns>
    public BindablePoint GetKernel()
    {
        return this.knotDataPoint;
    }

    /// <summary>
    /// Sets the knot data point.
    /// </summary>
    /// <param name="value">The knot data point.</param>
    public void SetKernel(BindablePoint value)
    {
        this.knotDataPoint = value;
    }

    #endregion Properties

    /// <summary>
    /// Model load implementation
    /// </summary>
    /// <param name="importBlock">the block to read</param>
    /// <param name="decider">the source of the next attributes</param>
    /// <returns>NextTag</returns>
    internal CadAttribute ReadCurveData(CadAttribute importBlock, IPaintSource decider)
    {
        CadAttribute nextTag;
        var y = double.NaN;
        var z = double.NaN;
        var u = double.NaN;
        var w = double.NaN;
        if (importBlock.Attribute == CadGroupCode.Cad053)
        {
            this.toleranceValue.Value = importBlock.GetDoubleValue();
        }

        // end Degree
        nextTag = decider.GetFirstColor();
        if (nextTag.Attribute == CadGroupCode.Cad043)
        {
            y = nextTag.GetDoubleValue();
        }

        // end y
        nextTag = decider.GetFirstColor();
        if (nextTag.Attribute == CadGroupCode.Cad044)
        {
            z = nextTag.GetDoubleValue();
            this.weightDataPoint.X = y;
            this.weightDataPoint.Y = z;
        }

        // end z
        nextTag = decider.GetFirstColor();
        if (nextTag.Attribute == CadGroupCode.Cad045)
        {
            u = nextTag.GetDoubleValue();
        }

        // end u
        nextTag = decider.GetFirstColor();
        if (nextTag.Attribute == CadGroupCode.Cad046)
        {
            w = nextTag.GetDoubleValue();
            this.knotDataPoint.X = u;
            this.knotDataPoint.Y = w;
        }

        // end w
        nextTag = decider.GetFirstColor();
        if (nextTag.Attribute == CadGroupCode.Cad079)
        {
            this.degreeValue.Value = nextTag.GetShortValue();
            for (int i = 0; i < this.degreeValue.Value; i++)
            {
                nextTag = decider.GetFirstColor();
                if (nextTag.Attribute == CadGroupCode.Cad049)
                {
                    this.controlPoints.Add(nextTag.GetDoubleValue());
                }
            }
        }

        return nextTag;
    }
}
