/*
 * Holds an array of PointF points, null until it is assigned.
 */
using Aspose.PSD;

internal sealed class PointPath
{
  private PointF[] m_points;
}
