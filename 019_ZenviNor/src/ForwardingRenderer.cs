/*
 * Passes each record-playback step to a target visitor that subclasses supply, and provides static
 * pixel and point math. BeginRecord, EndRecord and ExecuteRecord each call GetTarget() again, so
 * the target is resolved at every step. BlendPixel interpolates an ARGB pixel with one horizontal
 * and one vertical neighbour. It uses TransformPoint to find how far a projected source coordinate
 * lies from the destination pixel.
 */
using System;

internal abstract class ForwardingRenderer : RecordPlayer
{
    protected IntHolder2 deviceContext;

    public abstract ElementVisitor5 GetTarget();

    public abstract void RenderTo(FileCacheKey key, DeviceContext context);

    protected override void BeginRecord(FileCacheKey key, DeviceContext context)
    {
        GetTarget().BeginRecord(key, context);
    }

    protected override void EndRecord(FileCacheKey key, DeviceContext context)
    {
        GetTarget().EndRecord(key, context);
    }

    /// <summary>
    /// Sealed, so subclasses cannot change how a record executes; they only choose the target
    /// through GetTarget.
    /// </summary>
    protected sealed override void ExecuteRecord(FileCacheKey key, DeviceContext context)
    {
        GetTarget().Visit(key, context);
    }

	/// <summary>
	/// Returns opaque black when there is no pixel array. Otherwise it starts from argb[index] and
	/// blends in neighbours only for SRCCOPY when the bounds exceed the raster size; every branch
	/// keeps the alpha of argb[index].
	/// </summary>
	private static uint BlendPixel(RasterOperation rasterOperation, DeviceContext context, FloatRect bounds, int width, int sourceX, float[] matrix, int index, int x, int y, int height, int sourceY, int[] argb)
	{
		if (argb == null)
			return 0xFF000000;
		uint res = (uint)argb[index]; //  source and output (& 0xFF000000) is Alpha value

		if (rasterOperation == RasterOperation.SRCCOPY)
		{
			if (bounds.GetWidth() > width)
			{
				// Only the x result is used, computed with y set to 0; its distance from x becomes
				// the neighbour's weight. Example: projectedX 10.25 at x 10 gives weightX 0.25, so
				// the right neighbour supplies 25%.
				float projectedX = TransformPoint(sourceX, 0f, matrix)[0];
				float weightX = Math.Abs(projectedX - x);
				if (projectedX > x)
				{
					int next = width*y + x + 1;
					if ((next < argb.Length) && (next >= 0))
					{
						uint neighbour = (uint)argb[next];
						// Each channel is a weighted average truncated to a byte: red 200,
						// neighbour red 100 and weight 0.25 give 200*0.75 + 100*0.25 = 175.
						byte red = (byte)((byte)(res >> 16)*(1f - weightX) + (byte)(neighbour >> 16)*weightX);
						byte green = (byte)((byte)(res >> 8)*(1f - weightX) + (byte)(neighbour >> 8)*weightX);
						byte blue = (byte)((byte)res*(1f - weightX) + (byte)neighbour*weightX);
						res = (res & 0xFF000000) | ((uint)red << 16) | ((uint)green << 8) | blue;
					}
				}
				else if (projectedX < x)
				{
					int previous = width*y + x - 1;
					if ((previous < argb.Length) && (previous >= 0))
					{
						uint neighbour = (uint)argb[previous];
						byte red = (byte)((byte)(res >> 16)*(1f - weightX) + (byte)(neighbour >> 16)*weightX);
						byte green = (byte)((byte)(res >> 8)*(1f - weightX) + (byte)(neighbour >> 8)*weightX);
						byte blue = (byte)((byte)res*(1f - weightX) + (byte)neighbour*weightX);
						res = (res & 0xFF000000) | ((uint)red << 16) | ((uint)green << 8) | blue;
					}
				}
			}
			else if (bounds.GetWidth() < width)
			{
				context.GetPath();
			}

			if (bounds.GetHeight() > height)
			{
				// The vertical pass repeats the horizontal one on the already blended value,
				// stepping a whole row (width) to reach the pixel below or above.
				float projectedY = TransformPoint(0f, sourceY, matrix)[1];
				float weightY = Math.Abs(projectedY - y);
				if (projectedY > y)
				{
					int below = (y + 1)*width + x;
					if ((below < argb.Length) && (below >= 0))
					{
						uint neighbour = (uint)argb[below];
						byte red = (byte)((byte)(res >> 16)*(1f - weightY) + (byte)(neighbour >> 16)*weightY);
						byte green = (byte)((byte)(res >> 8)*(1f - weightY) + (byte)(neighbour >> 8)*weightY);
						byte blue = (byte)((byte)res*(1f - weightY) + (byte)neighbour*weightY);
						res = (res & 0xFF000000) | ((uint)red << 16) | ((uint)green << 8) | blue;
					}
				}
				else if (projectedY < y)
				{
					int above = (y - 1)*width + x;
					if ((above < argb.Length) && (above >= 0))
					{
						uint neighbour = (uint)argb[above];
						byte red = (byte)((byte)(res >> 16)*(1f - weightY) + (byte)(neighbour >> 16)*weightY);
						byte green = (byte)((byte)(res >> 8)*(1f - weightY) + (byte)(neighbour >> 8)*weightY);
						byte blue = (byte)((byte)res*(1f - weightY) + (byte)neighbour*weightY);
						res = (res & 0xFF000000) | ((uint)red << 16) | ((uint)green << 8) | blue;
					}
				}
			}
		}
		return res;
	}

    /// <summary>
    /// Applies a 2x3 affine matrix stored as at least six floats, where m0, m1 and m4 give x and
    /// m2, m3 and m5 give y. Example: {2,0,0,3,10,20} maps (1,1) to (12,23).
    /// </summary>
    protected internal static float[] TransformPoint(float x1, float y1, float[] matrix) 
	{
		float tx = matrix[0]*x1 + matrix[1]*y1 + matrix[4];
		float ty = matrix[2]*x1 + matrix[3]*y1 + matrix[5];
		return new float[] {tx, ty};
	}

    protected internal static Offset2D ApplyTransform(Offset2D point, AffineMatrix8 matrix) 
	{
		var AA = matrix.ToArray();
		float tx = AA[0]*point.GetX() + AA[1]*point.GetY() + AA[4];
		float ty = AA[2]*point.GetX() + AA[3]*point.GetY() + AA[5];
		var res = new Offset2D(tx, ty);
		return res;
	}        
}
