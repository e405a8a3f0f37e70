/*
 * Keeps the state for building a transformed path: source bounds, a list of transformations,
 * independent points, two grids of double arrays, scale and translation, and flags for rotation,
 * skew, flip and matrix transformation.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal sealed class PathBuilder : AiSectionBase, CodecFactoryBase
{
  /// <summary>
  /// Four bounds values allocated once; the reference is readonly but the elements can still be
  /// written.
  /// </summary>
  private readonly float[] m_srcBounds = new float[4];
  private readonly List<CodecFactoryBase> m_lstTransformations = new List<CodecFactoryBase>();
  private readonly List<float[]> m_lstIndependentPoints = new List<float[]>();
  private List<double[]> m_gridBase = new List<double[]>();
  private List<double[]> m_gridPoints = new List<double[]>();
  private bool m_skipLinearTransformation = true;
  private bool m_isPrepared;
  private PointF m_scale;
  private PointF m_translation;
  private bool m_bRotate;
  private bool m_bSkew;
  private bool m_bRotateFlip;
  private bool m_bHasMatrixTransformation;
  private bool m_bFlip;
}
