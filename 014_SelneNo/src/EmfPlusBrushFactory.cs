/*
 * Converts parsed EMF+ brush objects into renderer brushes, and reads one representative color
 * from solid and hatch brushes. CreateBrush switches on the brush type and casts BrushData to the
 * matching payload class, so a payload that does not match its type throws an invalid cast.
 * Gradient brushes take optional transform and blend data, and preset colors win over blend
 * factors. Brush types outside the handled set throw ArgumentOutOfRangeException in both methods.
 */
using System;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Wmf.Objects;
using Aspose.Rendering;

[SingleUseAttribute]
internal static class EmfPlusBrushFactory {
  /// <summary>
  /// Returns null for a texture whose image is not a bitmap, and for a path gradient whose boundary
  /// is neither path data nor point data. Every other handled type yields a new brush object.
  /// </summary>
  [SingleUseAttribute]
  public static BrushBase CreateBrush(EmfPlusBrush brush) {
    BrushBase result = null;
    switch (brush.Type) {
    case EmfPlusBrushType.BrushTypeSolidColor:
      result = new SolidBrushHolder(new ArgbColor(((EmfPlusSolidBrushData) brush.BrushData).SolidArgb32Color));
      break;
    case EmfPlusBrushType.BrushTypeHatchFill:
      EmfPlusHatchBrushData hatchData = (EmfPlusHatchBrushData) brush.BrushData;
      result = new HatchBrush2((System.Drawing.Drawing2D.HatchStyle) hatchData.HatchStyle, new ArgbColor(hatchData.ForeArgb32Color), new ArgbColor(hatchData.BackArgb32Color));
      break;
    case EmfPlusBrushType.BrushTypeTextureFill:
      EmfPlusTextureBrushData textureData = (EmfPlusTextureBrushData) brush.BrushData;
      if (textureData.OptionalData.ImageObject.Type == EmfPlusImageDataType.ImageDataTypeBitmap) {
        EmfPlusBitmap bitmap = (EmfPlusBitmap) textureData.OptionalData.ImageObject.ImageData;
        byte[] imageData = null;
        EmfPlusBitmapDataType bitmapType = bitmap.Type;
        // Only compressed bitmap data is handed on. For other bitmap data types imageData stays
        // null, and the texture brush is still created with it.
        if (bitmapType == EmfPlusBitmapDataType.BitmapDataTypeCompressed) {
          imageData = ((EmfPlusCompressedImage) bitmap.BitmapData).CompressedImageData;
        }
        result = new ImageTextureBrush(imageData, (System.Drawing.Drawing2D.WrapMode) textureData.WrapMode);
      } else {
        result = null;
      }
      break;
    case EmfPlusBrushType.BrushTypePathGradient: {
        EmfPlusPathGradientBrushData pathData = (EmfPlusPathGradientBrushData) brush.BrushData;
        GarmenixPath path = null;
        // The boundary is either an EMF+ path converted directly, or a point list turned into
        // Bezier segments with a 0.5 factor and wrapped in a one-figure path.
        if (pathData.BoundaryData is EmfPlusBoundaryPathData) {
          path = EmfPlusPathConverter.ConvertPath(((EmfPlusBoundaryPathData) pathData.BoundaryData).BoundaryPathData);
        } else if (pathData.BoundaryData is EmfPlusBoundaryPointData) {
          GarmenixPathFigure figure = GarmenixPathFigure.CreateBezier(BezierSplineConverter.ToBezierSegments(((EmfPlusBoundaryPointData) pathData.BoundaryData)
            .BoundaryPointData.ToGdiPoints(), true, 0.5F));
          path = new GarmenixPath();
          path.AddChild(figure);
        } else {
          // Returns before any gradient is built, so no partial brush escapes.
          return null;
        }
        ArgbColor[] surroundColors = null;
        int[] surroundArgb = pathData.SurroundingArgb32Colors;
        // Surround colors stay null when the record has none, so the brush gets null rather than
        // an empty array.
        if (surroundArgb != null && surroundArgb.Length != 0) {
          surroundColors = new ArgbColor[surroundArgb.Length];
          for (int i = 0; i < surroundArgb.Length; i++) {
            surroundColors[i] = new ArgbColor(surroundArgb[i]);
          }
        }
        Transform2D pathTransform = null;
        ColorStop[] pathColorStops = null;
        float[] pathPositions = null, pathFactors = null;
        if (pathData.OptionalData != null) {
          if (pathData.OptionalData.TransformMatrix != null) {
            pathTransform = MatrixConverter2.ToTransform(pathData.OptionalData.TransformMatrix);
          }
          // Blend colors take precedence. Factors and positions are read only when the blend
          // pattern is not a color blend, so at most one of the two kinds is set.
          EmfPlusBlendColors blendColors = pathData.OptionalData.BlendPattern as EmfPlusBlendColors;
          if (blendColors != null) {
            pathColorStops = CreateColorStops(blendColors);
          } else {
            EmfPlusBlendFactors blendFactors = pathData.OptionalData.BlendPattern as EmfPlusBlendFactors;
            if (blendFactors != null) {
              pathFactors = blendFactors.BlendFactors;
              pathPositions = blendFactors.BlendPositions;
            }
          }
        }
        // The setters below receive null for any blend data the record did not carry.
        PathGradientBrush2 gradient = new PathGradientBrush2(path, pathData.CenterPointF.ToGdiPoint()) {
          CenterColor = new ArgbColor(pathData.CenterArgb32Color)
        };
        gradient.SetWrapMode((System.Drawing.Drawing2D.WrapMode) pathData.WrapMode);
        gradient.SurroundColors = surroundColors;
        gradient.SetInterpolationColors(pathColorStops);
        gradient.SetBlendPositions(pathPositions);
        gradient.SetBlendFactors(pathFactors);
        PathGradientBrush2 pathBrush = gradient;
        // The record's matrix is multiplied onto the transform the brush reports. This happens
        // only when the optional data held a matrix.
        if (pathTransform != null) {
          pathBrush.GetTransform().Multiply(pathTransform);
        }
        result = pathBrush;
        break;
      }
    case EmfPlusBrushType.BrushTypeLinearGradient:
      EmfPlusLinearGradientBrushData linearData = (EmfPlusLinearGradientBrushData) brush.BrushData;
      Transform2D linearTransform = null;
      ColorStop[] linearColorStops = null;
      float[] linearPositions = null, linearFactors = null;
      if (linearData.OptionalData != null) {
        // The same order as for path gradients applies: preset colors first, then the
        // BlendPatternAsBlendFactorsV pattern.
        linearTransform = linearData.OptionalData.TransformMatrix == null ? null : MatrixConverter2.ToTransform(linearData.OptionalData.TransformMatrix);
        EmfPlusBlendColors presetColors = linearData.OptionalData.BlendPatternAsPresetColors;
        if (presetColors != null) {
          linearColorStops = CreateColorStops(presetColors);
        } else {
          EmfPlusBlendFactors factorsV = linearData.OptionalData.BlendPatternAsBlendFactorsV;
          if (factorsV != null) {
            linearFactors = factorsV.BlendFactors;
            linearPositions = factorsV.BlendPositions;
          }
        }
      }
      // The gradient spans the record's rectangle, running from the start color to the end color.
      LinearGradientBrush2 linear =
        new LinearGradientBrush2(GraphicsConversions.ToDrawing(linearData.RectF), new ArgbColor(linearData.StartArgb32Color), new ArgbColor(linearData.EndArgb32Color));
      linear.SetWrapMode((System.Drawing.Drawing2D.WrapMode) linearData.WrapMode);
      linear.SetInterpolationColors(linearColorStops);
      linear.SetBlendPositions(linearPositions);
      linear.SetBlendFactors(linearFactors);
      LinearGradientBrush2 linearBrush = linear;
      if (linearTransform != null) {
        linearBrush.GetTransform().Multiply(linearTransform);
      }
      result = linearBrush;
      break;
    default:
      throw new ArgumentOutOfRangeException(StringTable.GetString(1522680240));
    }
    return result;
  }

  /// <summary>
  /// Returns the solid color or the hatch foreground color. Texture and gradient brushes return 0,
  /// and any other type throws.
  /// </summary>
  public static int GetBrushColor(EmfPlusBrush brush) {
    int color = 0;
    switch (brush.Type) {
    case EmfPlusBrushType.BrushTypeSolidColor:
      color = ((EmfPlusSolidBrushData) brush.BrushData).SolidArgb32Color;
      break;
    case EmfPlusBrushType.BrushTypeHatchFill:
      color = ((EmfPlusHatchBrushData) brush.BrushData).ForeArgb32Color;
      break;
    default:
      throw new ArgumentOutOfRangeException(StringTable.GetString(1522680229));
    case EmfPlusBrushType.BrushTypeTextureFill:
    case EmfPlusBrushType.BrushTypePathGradient:
    case EmfPlusBrushType.BrushTypeLinearGradient:
      return color;
    }
    return color;
  }

  /// <summary>
  /// Builds one stop per blend position, pairing it with the color at the same index. The color
  /// array must be at least as long as the position array, or the indexing throws.
  /// </summary>
  private static ColorStop[] CreateColorStops(EmfPlusBlendColors blendColors) {
    ColorStop[] stops = new ColorStop[blendColors.BlendPositions.Length];
    for (int i = 0; i < stops.Length; i++) {
      stops[i] = new ColorStop(new ArgbColor(blendColors.BlendArgb32Colors[i]), blendColors.BlendPositions[i]);
    }
    return stops;
  }
}
