/*
 * Renders a DrawingEntityData element in one of two modes. In clip mode it only sets clip bounds;
 * otherwise it issues one solid draw command to the canvas.
 */
using System;
using ZenviNor;

internal sealed class RectangleRenderer2 : ProcessorBase2
{
	public override void Process(Element5 A_0, bool A_1, IRenderState A_2)
	{
		DrawingEntityData entity = A_0 as DrawingEntityData;
		if (entity == null)
		{
			// Any other element type throws an ArgumentException naming both types.
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + A_0.GetType().Name);
		}
		if (A_1)
		{
			// The Size takes the minor version as its width and the major version as its height.
			A_2.SetClipBounds(new Rectangle(entity.GetEndPoint(), new Size(entity.GetMinorVersion(), entity.GetMajorVersion())));
			return;
		}
		DrawingCanvas canvas = A_2.GetBrush();
		StreamBundle style = entity.GetStyle();
		Point point = entity.GetEndPoint();
		int x = point.X;
		point = entity.GetEndPoint();
		int y = point.Y;
		short minorVersion = entity.GetMinorVersion();
		short majorVersion = entity.GetMajorVersion();
		ColorIndex layer = entity.GetLayer();
		point = entity.GetStartPoint();
		int startX = point.X;
		point = entity.GetStartPoint();
		// The end point is passed first, then both versions, the layer, and the start point.
		canvas.ExecuteDrawCommand(style, x, y, minorVersion, majorVersion, layer, startX, point.Y, null, 0, Brush2.Solid);
	}
}
