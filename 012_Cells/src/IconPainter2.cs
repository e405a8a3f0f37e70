/*
 * Draws an icon of three stacked sheets from the shape's bounds. Each sheet is set off by 7.4% of
 * the width and 9.2% of the height: the back sheet sits at the top right, the middle sheet one
 * step down and left, and the front sheet has a curved lower edge. A fill pass and then an outline
 * pass use the same geometry, so the outlines land on top of the fills. Draw stores the offsets
 * that DrawText later uses to fit text onto the front sheet, so Draw must run before DrawText.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

		/// <summary>
		/// Draws a stack of three document pages with a wavy lower edge.
		/// </summary>
		internal sealed class IconPainter2: ShapeBase3 {
		/// <summary>
		/// Set in Draw and read again by AdjustTextBounds.
		/// </summary>
		private float offsetX;
		private float offsetY;
		
		internal override void Draw() {
			// For a 100 by 50 shape, offsetX is 7.4 and offsetY is 4.6.
			offsetX = 0.074f * ShapeSettings.GetBounds().Width;
			offsetY = 0.092f * ShapeSettings.GetBounds().Height;
			// The saved state is restored at the end of Draw, which undoes the antialiasing set on
			// the next line.
			System.Drawing.Drawing2D.GraphicsState state = GraphicsCanvas.SaveState();
			GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
			// The front sheet starts two vertical offsets down and is two horizontal offsets
			// narrower. For a 100 by 50 shape it is 85.2 by 40.8.
			System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(currentX, currentY + 2 * offsetY, ShapeSettings.GetBounds().Width - 2 * offsetX, ShapeSettings.GetBounds().Height - 2 * offsetY);
			OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetLineFormat());
			System.Drawing.Drawing2D.GraphicsPath fillArea = new System.Drawing.Drawing2D.GraphicsPath();
			fillArea.AddRectangle(bounds);
			// The brush is built for the front-sheet rectangle and is shared by all three fills.
			System.Drawing.Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFillFormat(), fillArea);
			// The brush is created whether or not this fill pass runs, and it is disposed at the
			// end either way.
			if (!ShapeSettings.GetFillFormat().IsEmpty()) {
				System.Drawing.Drawing2D.GraphicsPath frontPath = new System.Drawing.Drawing2D.GraphicsPath();
				
				System.Drawing.PointF[] frontPoints = new System.Drawing.PointF[4];
				frontPoints[0] = new System.Drawing.PointF(bounds.X, bounds.Y);
				frontPoints[1] = new System.Drawing.PointF((bounds.X + bounds.Width), bounds.Y);
				frontPoints[2] = new System.Drawing.PointF((bounds.X + bounds.Width), (bounds.Y + (0.8f * bounds.Height)));
				// The right side stops at 80% of the height and the left at 93%, so the bottom
				// edge slopes. For a height of 40.8, these are 32.64 and 37.94 below the top.
				frontPoints[3] = new System.Drawing.PointF(bounds.X, (bounds.Y + (0.93f * bounds.Height)));
				// Both control points are at mid-width, at 80% and 113% of the height, which bends
				// the bottom edge into a wave that dips below the left corner.
				System.Drawing.PointF lowerControl = new System.Drawing.PointF(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height * 1.13f));
				System.Drawing.PointF upperControl = new System.Drawing.PointF(bounds.X + (bounds.Width / 2), bounds.Y + (0.8f * bounds.Height));
				frontPath.AddLine(frontPoints[0], frontPoints[1]);
				frontPath.AddLine(frontPoints[1], frontPoints[2]);
				frontPath.AddBezier(frontPoints[2], upperControl, lowerControl, frontPoints[3]);
				frontPath.AddLine(frontPoints[3], frontPoints[0]);
				frontPath.CloseFigure();
				GraphicsCanvas.FillPath(brush, frontPath);
				frontPath.Dispose();
				System.Drawing.Drawing2D.GraphicsPath middlePath = new System.Drawing.Drawing2D.GraphicsPath();
				System.Drawing.PointF[] middlePoints = new System.Drawing.PointF[6];
				// The middle polygon traces only a strip one offset wide along the top and right
				// of the front sheet, so this fill does not cover the front sheet drawn before it.
				middlePoints[0] = new System.Drawing.PointF(currentX + offsetX, currentY + 2 * offsetY);
				middlePoints[1] = new System.Drawing.PointF(currentX + offsetX, currentY + offsetY);
				middlePoints[2] = new System.Drawing.PointF(currentX + ShapeSettings.GetWidth() - offsetX, currentY + offsetY);
				middlePoints[3] = new System.Drawing.PointF(currentX + ShapeSettings.GetWidth() - offsetX, currentY + offsetY + (0.66f * ShapeSettings.GetHeight()));
				middlePoints[4] = new System.Drawing.PointF(currentX + ShapeSettings.GetWidth() - (2 * offsetX), currentY + offsetY + (0.66f * ShapeSettings.GetHeight()));
				middlePoints[5] = new System.Drawing.PointF(currentX + ShapeSettings.GetWidth() - (2 * offsetX), currentY + (2 * offsetY));
				middlePath.AddPolygon(middlePoints);
				GraphicsCanvas.FillPath(brush, middlePath);
				middlePath.Dispose();
				
				System.Drawing.Drawing2D.GraphicsPath backPath = new System.Drawing.Drawing2D.GraphicsPath();
				System.Drawing.PointF[] backPoints = new System.Drawing.PointF[6];
				// The back sheet repeats that strip shape one more offset up and to the right,
				// reaching the shape's top and right edges.
				backPoints[0] = new System.Drawing.PointF(currentX + (2 * offsetX), currentY + offsetY);
				backPoints[1] = new System.Drawing.PointF(currentX + (2 * offsetX), currentY);
				backPoints[2] = new System.Drawing.PointF(currentX + (ShapeSettings.GetWidth()), currentY);
				backPoints[3] = new System.Drawing.PointF(currentX + (ShapeSettings.GetWidth()), currentY + (0.66f * ShapeSettings.GetHeight()));
				backPoints[4] = new System.Drawing.PointF(currentX + (ShapeSettings.GetWidth()) - offsetX, currentY + (0.66f * ShapeSettings.GetHeight()));
				backPoints[5] = new System.Drawing.PointF(currentX + (ShapeSettings.GetWidth()) - offsetX, currentY + offsetY);
				backPath.AddPolygon(backPoints);
				GraphicsCanvas.FillPath(brush, backPath);
				backPath.Dispose();
			}
			// The outline pass repeats the fill geometry point for point, so any change to a point
			// list must be made in both passes.
			if (!ShapeSettings.GetLineFormat().IsHidden()) {
				System.Drawing.Drawing2D.GraphicsPath frontPath = new System.Drawing.Drawing2D.GraphicsPath();
				
				System.Drawing.PointF[] frontPoints = new PointF[4];
				frontPoints[0] = new System.Drawing.PointF(bounds.X, bounds.Y);
				frontPoints[1] = new System.Drawing.PointF((bounds.X + bounds.Width), bounds.Y);
				frontPoints[2] = new System.Drawing.PointF((bounds.X + bounds.Width), (bounds.Y + (0.8f * bounds.Height)));
				frontPoints[3] = new System.Drawing.PointF(bounds.X, (bounds.Y + (0.93f * bounds.Height)));
				System.Drawing.PointF lowerControl = new System.Drawing.PointF(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height * 1.13f));
				System.Drawing.PointF upperControl = new System.Drawing.PointF(bounds.X + (bounds.Width / 2), bounds.Y + (0.8f * bounds.Height));
				frontPath.AddLine(frontPoints[0], frontPoints[1]);
				frontPath.AddLine(frontPoints[1], frontPoints[2]);
				frontPath.AddBezier(frontPoints[2], upperControl, lowerControl, frontPoints[3]);
				frontPath.AddLine(frontPoints[3], frontPoints[0]);
				frontPath.CloseFigure();
				GraphicsCanvas.DrawPath(pen, frontPath);
				frontPath.Dispose();
				System.Drawing.Drawing2D.GraphicsPath middlePath = new System.Drawing.Drawing2D.GraphicsPath();

				System.Drawing.PointF[] middlePoints = new System.Drawing.PointF[6];
				middlePoints[0] = new System.Drawing.PointF(currentX + offsetX, currentY + 2 * offsetY);
				middlePoints[1] = new System.Drawing.PointF(currentX + offsetX, currentY + offsetY);
				middlePoints[2] = new System.Drawing.PointF(currentX + ShapeSettings.GetWidth() - offsetX, currentY + offsetY);
				middlePoints[3] = new System.Drawing.PointF(currentX + ShapeSettings.GetWidth() - offsetX, currentY + offsetY + (0.66f * ShapeSettings.GetHeight()));
				middlePoints[4] = new System.Drawing.PointF(currentX + ShapeSettings.GetWidth() - (2 * offsetX), currentY + offsetY + (0.66f * ShapeSettings.GetHeight()));
				middlePoints[5] = new System.Drawing.PointF(currentX + ShapeSettings.GetWidth() - (2 * offsetX), currentY + (2 * offsetY));
				middlePath.AddPolygon(middlePoints);
				GraphicsCanvas.DrawPath(pen, middlePath);
				middlePath.Dispose();
				
				System.Drawing.Drawing2D.GraphicsPath backPath = new System.Drawing.Drawing2D.GraphicsPath();
				System.Drawing.PointF[] backPoints = new  System.Drawing.PointF[6];
				backPoints[0] = new System.Drawing.PointF(currentX + (2 * offsetX), currentY + offsetY);
				backPoints[1] = new System.Drawing.PointF(currentX + (2 * offsetX), currentY);
				backPoints[2] = new System.Drawing.PointF(currentX + (ShapeSettings.GetWidth()), currentY);
				backPoints[3] = new System.Drawing.PointF(currentX + (ShapeSettings.GetWidth()), currentY + (0.66f * ShapeSettings.GetHeight()));
				backPoints[4] = new System.Drawing.PointF(currentX + (ShapeSettings.GetWidth()) - (offsetX), currentY + (0.66f * ShapeSettings.GetHeight()));
				backPoints[5] = new System.Drawing.PointF(currentX + (ShapeSettings.GetWidth()) - (offsetX), currentY + (offsetY));
				backPath.AddPolygon(backPoints);
				GraphicsCanvas.DrawPath(pen, backPath);
				backPath.Dispose();
			}
			// The base content is drawn while the antialiasing state is still in effect.
			base.DrawContent();
			GraphicsCanvas.RestoreState(state);
			if (brush != null) {
				brush.Dispose();
			}
			fillArea.Dispose();
		}
		
		
		internal override void DrawText(RectangleF area) {
			area = AdjustTextBounds(area);
			base.DrawText(area);
		}
		
		
		
		private RectangleF AdjustTextBounds(RectangleF area) {
			float left = area.X;
			// The text area moves down by two vertical offsets and loses two horizontal offsets of
			// width. Its height is cut to 90% minus two vertical offsets, so text stays above the
			// wavy edge. With offsets of 7.4 and 4.6, a 100 by 50 area becomes 85.2 by 35.8.
			var top = area.Y + (2 * offsetY);
			return new System.Drawing.RectangleF(left, top, area.Width - (2 * offsetX), area.Height * 0.9f - (2 * offsetY));
		}
	}
