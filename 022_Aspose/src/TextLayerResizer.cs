/*
 * Resizes a text layer to a pixel size or by a zoom factor while keeping the offset stored in its
 * transform matrix. Both entry points read the scales from the matrix before ResizeCore and write
 * matching offsets back afterwards. ResizeCore scales the mask and matrix, then resizes either
 * every non-empty layer in the text layer's group or the text layer alone.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
internal sealed class TextLayerResizer : LayerTransform
{
	private readonly TextLayer textLayer;
	public TextLayerResizer(TextLayer textLayer, LayerGroupRegistry groups)
		: base(textLayer, groups)
	{
		this.textLayer = textLayer;
		aimf = Rectangle.Empty;
		aime = groups;
	}
	public override void ResizeToPixels(int width, int height, ResizeType resizeType)
	{
		double verticalScale = GetVerticalScale(textLayer);
		double horizontalScale = GetHorizontalScale(textLayer);
		// The zoom passed on is old size over new size, so a 200-pixel-wide layer resized to 100
		// gives 2.0, the same meaning ResizeByScale uses.
		double num = (double)textLayer.Width / (double)width;
		double num2 = (double)textLayer.Height / (double)height;
		ResizeCore(width, height, num, num2, resizeType);
		SetTransformOffset(textLayer, horizontalScale, verticalScale);
	}
	public override void ResizeByScale(double xZoom, double yZoom, ResizeType resizeType)
	{
		double verticalScale = GetVerticalScale(textLayer);
		double horizontalScale = GetHorizontalScale(textLayer);
		// The new size is the old size divided by the zoom, with a minimum of 1: width 200 with
		// xZoom 4 gives 50.
		int width = Math.Max((int)Math.Round((double)textLayer.Width / xZoom), 1);
		int height = Math.Max((int)Math.Round((double)textLayer.Height / yZoom), 1);
		ResizeCore(width, height, xZoom, yZoom, resizeType);
		SetTransformOffset(textLayer, horizontalScale, verticalScale);
	}
	private static void ResizeLayer(Layer layer, int width, int height, ResizeType resizeType, Rectangle layerBounds)
	{
		if (layer.Bounds.IsEmpty)
		{
			return;
		}
		int oldWidth = layer.Width;
		int oldHeight = layer.Height;
		if (!(layer is LayerGroup))
		{
			layer.aohv(width, height, resizeType);
		}
		Aspose.FileFormats.Psd.Projective.PointD pointD = Aspose.FileFormats.Psd.Projective.PointD.altu();
		if (layerBounds.IsEmpty)
		{
			Rectangle rectangle = layer.ammo();
			// The centre uses the size from before aohv ran. An old 200×100 layer at (10,20) gives
			// (110,70), with scale (0.5,0.5) when the new size is 100×50.
			pointD = new Aspose.FileFormats.Psd.Projective.PointD((double)rectangle.X + (double)oldWidth / 2.0, (double)rectangle.Y + (double)oldHeight / 2.0);
			Aspose.FileFormats.Psd.Projective.PointD argScale = new Aspose.FileFormats.Psd.Projective.PointD((double)width / (double)oldWidth, (double)height / (double)oldHeight);
			pointD = LayerTransform.TransformOrigin(layer, pointD, argScale);
			PsdHeader2 header = layer.avgq();
			Aspose.FileFormats.Psd.Projective.PointD arg = new Aspose.FileFormats.Psd.Projective.PointD(pointD.aveo() / header.Width(), pointD.altv() / header.Height());
			LayerTransform.TransformVectorPaths(layer, arg, argScale);
			LayerTransform.CenterLayer(layer, oldWidth, oldHeight);
		}
		else
		{
			layer.ammo(layerBounds);
		}
		// In the branch that takes explicit bounds, pointD keeps its altu() value.
		LayerTransform.TransformSmartObjectPoints(layer, new Aspose.FileFormats.Psd.Projective.PointD((double)oldWidth / (double)width, (double)oldHeight / (double)height), pointD);
	}
	internal static double GetVerticalScale(TextLayer layer)
	{
		double num = layer.TransformMatrix[5];
		// Height 40, matrix[5] 120 and top 100 give a scale of 2. SetTransformOffset applies the
		// inverse, so after resizing to height 20 at top 100, matrix[5] becomes 110.
		double num2 = (double)layer.Height / ((double)num - (double)layer.Top);
		return num2;
	}
	internal static double GetHorizontalScale(TextLayer layer)
	{
		double num = layer.TransformMatrix[4];
		double num2 = (double)layer.Width / ((double)num - (double)layer.Left);
		return num2;
	}
	internal static void SetTransformOffset(TextLayer layer, double xCoordOnImage, double yCoordOnImage)
	{
		double num = (double)layer.Width / xCoordOnImage + (double)layer.Left;
		double num2 = (double)layer.Height / yCoordOnImage + (double)layer.Top;
		layer.TransformMatrix[4] = num;
		layer.TransformMatrix[5] = num2;
		foreach (LayerResource resource in layer.Resources)
		{
			// Only the first TypeToolInfo6Resource gets the same offsets, which keeps its matrix
			// in step with the layer's.
			if (resource is TypeToolInfo6Resource)
			{
				((TypeToolInfo6Resource)resource).TransformMatrix[4] = num;
				((TypeToolInfo6Resource)resource).TransformMatrix[5] = num2;
				break;
			}
		}
	}
	private static void ScaleTransformMatrix(TextLayer textLayer, double widthRatio, double heightRatio)
	{
		ImageTransformMatrix matrix = new ImageTransformMatrix((int)Math.Round((double)textLayer.Width / 2.0), (int)Math.Round((double)textLayer.Height / 2.0));
		matrix.SetMatrix((double[])textLayer.TransformMatrix.Clone());
		matrix.ResizeByScale(widthRatio, heightRatio, ResizeType.None);
		textLayer.TransformMatrix = matrix.GetTransformed();
	}
	private void ResizeCore(int width, int height, double xZoom, double yZoom, ResizeType resizeType)
	{
		// Zoom values within 1E-07 of zero skip mask and matrix scaling, so neither is scaled by a
		// near-zero factor.
		if (Math.Abs(xZoom) > 1E-07 && Math.Abs(yZoom) > 1E-07)
		{
			LayerTransform.ResizeMask(textLayer, xZoom, yZoom);
			ScaleTransformMatrix(textLayer, xZoom, yZoom);
		}
		if (aime != null && aime.GetGroupId(textLayer) > 0)
		{
			short groupId = aime.GetGroupId(textLayer);
			Layer[] array = aime.GetLayers(groupId);
			// Every layer in the group is reframed to the group's union bounds, then resized and
			// cleared.
			Rectangle layerBounds = LayerTransform.UnionBounds(array);
			Layer[] array2 = array;
			foreach (Layer layer in array2)
			{
				if (!layer.Bounds.IsEmpty)
				{
					LayerTransform.ReframeLayerPixels(layer, layerBounds);
					ResizeLayer(layer, width, height, resizeType, aimf);
					LayerTransform.ClearLayer(layer);
				}
			}
		}
		else
		{
			ResizeLayer(textLayer, width, height, resizeType, aimf);
		}
	}
}
