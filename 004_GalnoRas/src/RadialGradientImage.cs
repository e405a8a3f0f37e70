/*
 * Describes a CSS radial-gradient image. The constructor stores option bits, shape, position and
 * size values next to the two color stops held by the base collection. ToString rebuilds the
 * function text by joining the shape keyword, the extent and the "at" position, then appends the
 * base's stop list. The equality operators and both Equals overloads all delegate to one static
 * comparer, so they always agree.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Editor.HtmlCss.Resources.Images;

sealed partial class RadialGradientImage : ColorStopCollection, IEquatable<RadialGradientImage>, ImageSource3, IImage
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte options;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BackgroundPosition endingShape;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Length at;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderRadius position;

    RadialGradientImage(byte options, BackgroundPosition endingShape, Length at, BorderRadius position, ColorStop2 fromStop, ColorStop2 toStop) : base(fromStop, toStop)
    {
        this.options = options;
        this.endingShape = endingShape;
        this.at = at;
        this.position = position;
    }


    #region Nested Types

    /// <summary>
    /// Default writes no shape keyword in ToString.
    /// </summary>
    internal enum EndingShapeType { Default, Circle, Ellipse };

    internal enum Extent
    {
        ClosestSide = 0,
        ClosestCorner,
        FarthestSide,
        FarthestCorner,
    }
    #endregion

    #region Object overrides
    public override string ToString()
    {
        string endingShape;

		if (auew() == EndingShapeType.Circle)
            endingShape = "circle";
        else if (auew() == EndingShapeType.Ellipse)
            endingShape = "ellipse";
        else
            endingShape = string.Empty;

		string extent = aufg();
        // The position clause appears only when auev() reports it as set.
        string at = this.auev() ? string.Format("at {0}", auey().SerializeDefault()) : string.Empty;

		// Parts are joined with single spaces and empty ones are skipped, and a nonempty prefix
		// gets ", " before the stops. For example, circle with no extent and no position gives
		// "circle, " followed by the stops.
		string list = endingShape;
        if (list != "" && extent != "")
            list = list + " " + extent;
        else
            list += extent;
        if (list != "" && at != "")
            list = list + " " + at;
        else
            list += at;
        if (list != "")
            list += ", ";

		return string.Format("{0}({1}{2})", this.__nf1db8343091d11ee78d09ef0(), list, base.ToString());
    }
    #endregion
    #region Operators
    public static bool operator ==(RadialGradientImage a, RadialGradientImage b) => auev(a, b);

	public static bool operator !=(RadialGradientImage a, RadialGradientImage b) => !auev(a, b);

	public bool Equals(RadialGradientImage other) => auev(this, other);

	public override bool Equals(object obj) => auev(this, obj);
    #endregion

}
