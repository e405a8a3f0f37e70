/// <summary>
/// A value object of margins, zooms, weights and angles with defaults: zero margins; weight, zooms
/// and factor of 1; Auto unit; enabled; extent of `Angle(5.4e+06)`. `Equals` first defers to the
/// base and then casts, compares the unit and enabled flag exactly, compares the doubles with
/// `MathUtil.AreClose` and compares the angles with `object.Equals`. `GetHashCode` XORs the base
/// hash with the doubles' hashes and the angles' raw values, leaving out unit and enabled.
/// `HasDefaults` hands all twelve numeric values to `MathUtil.AllFinite`. `CloneShape` makes a
/// memberwise copy, so angle fields hold the same values as the source.
/// </summary>
internal sealed class ShapeStyle : ChildShapeData
{
    private double _leftMargin;
    private double _topMargin;
    private double _rightMargin;
    private double _bottomMargin;
    private Angle _offset = new Angle();
    private GridPosition _unit = GridPosition.Auto;
    private Angle _scale = new Angle();
    private Angle _skew = new Angle();
    private double _weight = 1d;
    private double _zoomX = 1d;
    private bool _enabled = true;
    private double _zoomY = 1d;
    private double _factor = 1d;
    private Angle _extent = new Angle(5.4e+06);

    public ShapeStyle()
    {
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
            return false;
        ShapeStyle that = (ShapeStyle)obj;
        return that.IsEnabled() == IsEnabled() && that.GetUnit() == GetUnit() && MathUtil.AreClose(that.GetLeftMargin(), GetLeftMargin()) && MathUtil.AreClose(that.GetTopMargin(), GetTopMargin()) && MathUtil.AreClose(that.GetWeight(), GetWeight()) && MathUtil.AreClose(that.GetZoomX(), GetZoomX()) && MathUtil.AreClose(that.GetRightMargin(), GetRightMargin()) && MathUtil.AreClose(that.GetZoomY(), GetZoomY()) && MathUtil.AreClose(that.GetFactor(), GetFactor()) && MathUtil.AreClose(that.GetBottomMargin(), GetBottomMargin()) && object.Equals(that.GetOffset(), GetOffset()) && object.Equals(that.GetExtent(), GetExtent()) && object.Equals(that.GetScale(), GetScale()) && object.Equals(that.GetSkew(), GetSkew());
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() ^ GetLeftMargin().GetHashCode() ^ GetOffset().GetRawValue().GetHashCode() ^ GetTopMargin().GetHashCode() ^ GetScale().GetRawValue().GetHashCode() ^ GetSkew().GetRawValue().GetHashCode() ^ GetWeight().GetHashCode() ^ GetZoomX().GetHashCode() ^ GetRightMargin().GetHashCode() ^ GetZoomY().GetHashCode() ^ GetFactor().GetHashCode() ^ GetBottomMargin().GetHashCode() ^ GetExtent().GetRawValue().GetHashCode();
    }

    internal override ChildShapeData CloneShape()
    {
        return (ShapeStyle)MemberwiseClone();
    }

    internal override NodeKind7 Kind
    {
        get { return NodeKind7.Transform; }
    }

    internal override bool HasDefaults
    {
        get
        {
            return MathUtil.AllFinite(new double[] { _leftMargin, _offset.GetValue(), _topMargin, _scale.GetValue(), _skew.GetValue(), _weight, _zoomX, _rightMargin, _zoomY, _factor, _bottomMargin, _extent.GetValue() });
        }
    }

    internal GridPosition GetUnit()
    {
        return _unit;
    }

    internal void SetUnit(GridPosition value)
    {
        _unit = value;
    }

    internal double GetLeftMargin()
    {
        return _leftMargin;
    }

    internal void SetLeftMargin(double value)
    {
        _leftMargin = value;
    }

    internal Angle GetOffset()
    {
        return _offset;
    }

    internal void SetOffset(Angle value)
    {
        _offset = value;
    }

    internal double GetTopMargin()
    {
        return _topMargin;
    }

    internal void SetTopMargin(double value)
    {
        _topMargin = value;
    }

    internal Angle GetScale()
    {
        return _scale;
    }

    internal void SetScale(Angle value)
    {
        _scale = value;
    }

    internal Angle GetSkew()
    {
        return _skew;
    }

    internal void SetSkew(Angle value)
    {
        _skew = value;
    }

    internal double GetWeight()
    {
        return _weight;
    }

    internal void SetWeight(double value)
    {
        _weight = value;
    }

    internal double GetZoomX()
    {
        return _zoomX;
    }

    internal void SetZoomX(double value)
    {
        _zoomX = value;
    }

    internal bool IsEnabled()
    {
        return _enabled;
    }

    internal void SetEnabled(bool value)
    {
        _enabled = value;
    }

    internal double GetRightMargin()
    {
        return _rightMargin;
    }

    internal void SetRightMargin(double value)
    {
        _rightMargin = value;
    }

    internal double GetZoomY()
    {
        return _zoomY;
    }

    internal void SetZoomY(double value)
    {
        _zoomY = value;
    }

    internal double GetFactor()
    {
        return _factor;
    }

    internal void SetFactor(double value)
    {
        _factor = value;
    }

    internal double GetBottomMargin()
    {
        return _bottomMargin;
    }

    internal void SetBottomMargin(double value)
    {
        _bottomMargin = value;
    }

    internal Angle GetExtent()
    {
        return _extent;
    }

    internal void SetExtent(Angle value)
    {
        _extent = value;
    }
}
