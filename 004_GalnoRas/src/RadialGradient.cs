/*
 * Describes a radial gradient by shape, position, extent and radius on top of the inherited color
 * stops. It renders itself as a function-style string whose prefix comes from Key(). ==, != and
 * both Equals overloads all go through AreEqual, so they cannot disagree.
 */
using System;
using System.Diagnostics;

#nullable disable
internal sealed partial class RadialGradient : GradientStopCollection, IEquatable<RadialGradient>, IIdentifiable2, FillContent
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte shape;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private BackgroundPosition2 position;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private CssLength2 extent;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Radius radius;

  private RadialGradient(byte shape, BackgroundPosition2 position, CssLength2 extent, Radius type, ColorStop color1, ColorStop color2)
    : base(color1, color2)
  {
    this.shape = shape;
    this.position = position;
    this.extent = extent;
    this.radius = type;
  }

  public override string ToString()
  {
    string str2;
    // The Default shape contributes no text.
    if (this.GetEndingShape() == RadialGradient.EndingShapeType.Circle)
      str2 = "circle";
    else if (this.GetEndingShape() == RadialGradient.EndingShapeType.Ellipse)
      str2 = "ellipse";
    else
      str2 = string.Empty;
    string str4 = this.GetSizeText();
    string str5 = this.HasPosition() ? string.Format("at {0}", (object) this.GetPosition().ToString()) : string.Empty;
    string str6 = str2;
    // Each optional part is joined with a single space only when both sides are non-empty, and ",
    // " is added before the stops only if some prefix text exists. Example: a circle with no size
    // text and no position gives "circle, " before the base text; with all three parts empty, the
    // stops follow the parenthesis directly.
    if (str6 != "" && str4 != "")
      str6 = str6 + " " + str4;
    else
      str6 += str4;
    if (str6 != "" && str5 != "")
      str6 = str6 + " " + str5;
    else
      str6 += str5;
    if (str6 != "")
      str6 += ", ";
    return string.Format("{0}({1}{2})", (object) this.Key(), (object) str6, (object) base.ToString());
  }

  public static bool operator ==(RadialGradient a, RadialGradient b) => RadialGradient.AreEqual(a, b);

  public static bool operator !=(RadialGradient a, RadialGradient b) => !RadialGradient.AreEqual(a, b);

  public bool Equals(RadialGradient other) => RadialGradient.AreEqual(this, other);

  public override bool Equals(object obj) => RadialGradient.AreEqual(this, obj);

  internal enum Extent : byte
  {
    ClosestSide,
    ClosestCorner,
    FarthestSide,
    FarthestCorner,
  }

  internal enum EndingShapeType : byte
  {
    Default,
    Circle,
    Ellipse,
  }
}
