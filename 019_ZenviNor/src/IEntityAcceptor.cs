/// <summary>
/// Overloads pick the Accept handler from each argument's static type: curve, polyline, text or
/// polygon.
/// </summary>
internal interface IEntityAcceptor{void Accept(IBezierCurve curve);void Accept(IPolyline polyline);void Accept(ITextDrawable text);void Accept(IPolygon polygon);}
