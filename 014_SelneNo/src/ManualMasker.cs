/*
 * Checks that a user-supplied mask is present, then builds a layered masking result from it.
 * CreateResult always adds the whole mask first as a layer flagged true. It then adds either the
 * same mask again flagged false, or, when Options.Decompose is set, one layer flagged false for
 * each closed subpath that CreateGraphicsPathList extracts from the mask's GDI+ path. A mask whose
 * path has no points gets only the first layer.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;

using SelneNo.AsyncTask;
using SelneNo.Extensions;
using SelneNo.Masking.Exceptions;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;

/// <summary>
/// Masking by user-given mask
/// </summary>
internal sealed class ManualMasker : MaskingTask
{
  #region Methods

  public override void WriteTypeName(BinaryWriter writer)
  {
    // Always throws, so this masker cannot be written with a BinaryWriter.
    throw new NotSupportedException(StringDecoder.DecodeString(312912001));
  }

  public override void InternalCheckMaskingArgs(IAsyncTaskState task, bool isAsync)
  {
    // Only the mask is validated; task and isAsync are not used here.
    if (((ManualMaskingArgs)GetMaskingArgs()).Mask == null)
    {
      throw new ImageMaskingException("Mask shouldn't be null.");
    }
  }

  /// <summary>
  /// Performs the transformation to mask the foreground of image
  /// </summary>
  /// <returns> Returns masking result instance which holds the masked layers. </returns>
  public override MaskingResult CreateResult()
  {
    var manualMaskingArgs = (ManualMaskingArgs)Options.Args;

    var maskingResult = LayeredMaskingResult.Create(Options, SourceImage, SourceRectangle);

    // if mask content is empty
    var matrixGraphicsPath = manualMaskingArgs.Mask.ToGdiGraphicsPath();

    // An empty path has no subpaths to split, so only the whole-mask layer is added and both
    // branches below are skipped.
    if (matrixGraphicsPath.PointCount == 0)
    {
      maskingResult.AddLayer(manualMaskingArgs.Mask, true);
    }
    else
    {
      if (Options.Decompose)
      {
        // The whole mask is still the first layer, so the subpath layers follow it.
        maskingResult.AddLayer(manualMaskingArgs.Mask, true);

        var graphicsPathArray = CreateGraphicsPathList(matrixGraphicsPath);

        for (int i = 0; i < graphicsPathArray.Length; i++)
        {
          maskingResult.AddLayer(GraphicsPathConverter.ConvertPath(graphicsPathArray[i]), false);
          graphicsPathArray[i].Dispose();
        }
      }
      else
      {
        maskingResult.AddLayer(manualMaskingArgs.Mask, true);
        maskingResult.AddLayer(manualMaskingArgs.Mask, false);
      }
    }

    matrixGraphicsPath.Dispose();

    return maskingResult;
  }

  /// <summary>
  /// Builds a list of the closed figures in matrixGraphicsPath by walking it with a
  /// GraphicsPathIterator.
  /// </summary>
  private static GraphicsPath[] CreateGraphicsPathList(GraphicsPath matrixGraphicsPath)
  {
    GraphicsPath path = null;
    List<GraphicsPath> list = new List<GraphicsPath>();
    GraphicsPathIterator gpi = new GraphicsPathIterator(matrixGraphicsPath);

    try
    {
      // Rewind makes the walk start from the first subpath.
      gpi.Rewind();

      int subpathConnected;
      do
      {
        GraphicsPath gp = new GraphicsPath();
        path = gp;
        bool connected;

        subpathConnected = gpi.NextSubpath(path, out connected);

        // NextSubpath returns 0 after the last subpath, which also ends the loop; open subpaths
        // are dropped, so a mask made only of open figures adds no further layers.
        if (!(subpathConnected > 0 & connected))
        {
          path.Dispose();
          continue;
        }

        list.Add(path);
      }
      while (subpathConnected > 0);
    }
    finally
    {
      ((IDisposable)gpi).Dispose();
    }

    return list.ToArray();
  }

  #endregion
}
