/*
 * Flood-fills the document bitmap from a brush point that the subclass maps through MapSeedPoints.
 * ProcessNode copies the pixels from dyti into an array, runs a breadth-first four-way fill over a
 * queue, copies the array back and returns the bitmap through dytj. Border mode fills reachable
 * pixels that differ from the pen color. Surface mode fills reachable pixels equal to the pen
 * color.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
internal abstract class FloodFillOperationBase : ForwardingVisitorBase {
	protected abstract void MapSeedPoints(Offset2D[] points, DeviceContext context);
	public override void ProcessNode(FileCacheKey node, DeviceContext context) {
		PathAdapter path;
		IndexRecord2 bitmap;
		System.Int32[] pixels;
		System.Collections.Generic.Queue<IntPoint> pending;
		System.Collections.Generic.List<IntPoint> visited;
		BrushStyleRecord record = (BrushStyleRecord)(System.Object)node;
		ImageData2 mode = record.GetImage();
		System.Int32 borderColor;
		System.Int32 fillColor = 0;
		// Fill work happens only when the context's font object is a PathAdapter; otherwise the
		// node is ignored.
		path = (System.Object)context.GetFont() as PathAdapter;
		if( !( path == null)) {
			fillColor = path.GetPath().fgnh();
			borderColor = record.GetPen().eiqa().fgnh();
			System.Int32 surfaceColor = borderColor;
			Offset2D[] seeds = new Offset2D[]{record.GetBrush().cbcd()};
			this.MapSeedPoints(seeds, context);
			System.Int32 seedX = (System.Int32)(System.Math.Round((System.Double)seeds[0].GetX()));
			System.Int32 seedY = (System.Int32)(System.Math.Round((System.Double)seeds[0].GetY()));
			IntRectangle bounds = new IntRectangle(0, 0, context.GetDocument().__nd7d7b441c1b55aa9e7f594a2(), context.GetDocument().__n46b22498e83d9ac041588ade());
			// A seed outside the document returns before dyti is called, so no bitmap is held.
			if( !bounds.Contains(new IntPoint(seedX, seedY))) {
				return;
			}
			bitmap = context.GetDocument().dyti(bounds, LockMode.ReadWrite, PixelFormat3.Format32bppArgb);
			// ThirdIndex is used as the row size in bytes, and dividing by 4 gives 32-bit pixels
			// per row. For example, 400 bytes gives 100 pixels, so seed (3, 2) maps to index 3 +
			// 2*400/4 = 203.
			pixels = new System.Int32[( bitmap.ThirdIndex() / 4 * bitmap.SecondIndex())];
			System.Runtime.InteropServices.Marshal.Copy(bitmap.Handle(), pixels, 0, pixels.Length);
			System.Int32 seedColor = pixels[( seedX + ( seedY * bitmap.ThirdIndex() / 4))];
			// If the seed itself fails the mode test, nothing is filled and the pixels are not
			// written back.
			if( (( mode == ImageData2.Border) && !( seedColor == borderColor)) || (( mode == ImageData2.Surface) && ( seedColor == surfaceColor))) {
				visited = new System.Collections.Generic.List<IntPoint>();
				pending = new System.Collections.Generic.Queue<IntPoint>();
				pending.Enqueue( new IntPoint(seedX, seedY));
				while( ( pending.Count > 0)) {
					IntPoint current = pending.Dequeue();
					if( (( mode == ImageData2.Border) && !( borderColor == pixels[( current.GetX() + ( current.GetY() * bitmap.ThirdIndex() / 4))])) || (( mode == ImageData2.Surface) && ( pixels[( current.GetX() + ( current.GetY() * bitmap.ThirdIndex() / 4))] == surfaceColor))) {
						pixels[( current.GetX() + ( current.GetY() * bitmap.ThirdIndex() / 4))] = fillColor;
						visited.Add( current);
						IntPoint left = new IntPoint(( current.GetX() - 1), current.GetY());
						IntPoint right = new IntPoint(( current.GetX() + 1), current.GetY());
						IntPoint up = new IntPoint(current.GetX(), ( current.GetY() - 1));
						IntPoint down = new IntPoint(current.GetX(), ( current.GetY() + 1));
						FloodFillOperationBase.EnqueueIfValid(left, bounds, pending, visited);
						FloodFillOperationBase.EnqueueIfValid(right, bounds, pending, visited);
						FloodFillOperationBase.EnqueueIfValid(up, bounds, pending, visited);
						FloodFillOperationBase.EnqueueIfValid(down, bounds, pending, visited);
					}
				}
				System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bitmap.Handle(), pixels.Length);
			}
			context.GetDocument().dytj(bitmap);
		}
	}
	internal override System.Boolean TryProcess(FileCacheKey node, DeviceContext context) {
		return  false;
	}
	/// <summary>
	/// Adds a neighbor only if it lies inside the bounds and is neither waiting in the queue nor
	/// already filled.
	/// </summary>
	private static void EnqueueIfValid(IntPoint point, IntRectangle bounds, System.Collections.Generic.Queue<IntPoint> pending, System.Collections.Generic.List<IntPoint> visited) {
		if( bounds.Contains(point)) {
			if( !pending.Contains(point)) {
				if( !visited.Contains(point)) {
					pending.Enqueue(point);
				}
			}
		}
	}
}
