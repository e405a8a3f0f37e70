using System.Windows.Forms;



/// <summary>
/// Specifies the normalized polyline type.
/// </summary>
internal enum CurveKind
{
    /// <summary>
    /// The polyline consists of line segments.
    /// </summary>
    Lines,
    /// <summary>
    /// The polyline consists of closed line segments.
    /// </summary>
    LinesClosed,
    /// <summary>
    /// The polyline consists of Bezier segments.
    /// </summary>
    Curves,
    /// <summary>
    /// The polyline consists of closed Bezier segments.
    /// </summary>
    CurvesClosed,
    /// <summary>
    /// The polyline consists of mixed segments.
    /// </summary>
    Complex 
}
