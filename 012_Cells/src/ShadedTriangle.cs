/*
 * Draws a textured triangle into a target image using a depth buffer. The Matrix4 overload
 * transforms each vertex, divides by W, and rasterizes a copy that keeps the same intensity and
 * shade color. Rasterize maps the vertices to pixels and scans each row between the outermost edge
 * points. It interpolates depth and texture coordinates barycentrically, keeps a pixel only when
 * it is nearer than the stored depth, and blends four neighbouring texels scaled by intensity.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;

internal struct ShadedTriangle
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TexturedVertex vertexA;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TexturedVertex vertexB;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TexturedVertex vertexC;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Color shadeColor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double intensity;

	public ShadedTriangle(TexturedVertex vertexA, TexturedVertex vertexB, TexturedVertex vertexC)
	{
		this.vertexA = vertexA;
		this.vertexB = vertexB;
		this.vertexC = vertexC;
		shadeColor = Color.Empty;
		intensity = 1.0;
	}

	/// <summary>
	/// Uses the cross product of B−A and C−B, so swapping two vertices flips the normal's
	/// direction.
	/// </summary>
	public Vector3 ComputeNormal()
	{
		Vector3 edge1 = vertexB.bfvp() - vertexA.bfvp();
		Vector3 edge2 = vertexC.bfvp() - vertexB.bfvp();
		return Vector3.Cross(edge1, edge2).Normalized();
	}

	public void Rasterize(double[,] depthBuffer, ijb target, ijb texture, double wA, double wB, double wC)
	{
		int width = ArrayHelper.GetUpperBound(depthBuffer, 0) + 1;
		int height = ArrayHelper.GetUpperBound(depthBuffer, 1) + 1;
		// Maps x from -1..1 to 0..width - 1 (the last column and row are the upper limit) and
		// flips y. With width 200, x = 0 maps to pixel 100, and y = 1 maps to row 0.
		Point point = new Point(Math.Min(width - 1, (int)Math.Round((vertexA.bfvp().buas + 1.0) * width / 2.0)), Math.Min(height - 1, (int)Math.Round((1.0 - vertexA.bfvp().buat) * height / 2.0)));
		Point point2 = new Point(Math.Min(width - 1, (int)Math.Round((vertexB.bfvp().buas + 1.0) * width / 2.0)), Math.Min(height - 1, (int)Math.Round((1.0 - vertexB.bfvp().buat) * height / 2.0)));
		Point point3 = new Point(Math.Min(width - 1, (int)Math.Round((vertexC.bfvp().buas + 1.0) * width / 2.0)), Math.Min(height - 1, (int)Math.Round((1.0 - vertexC.bfvp().buat) * height / 2.0)));
		Triangle triangle = new Triangle(point, point2, point3);
		// Vertices that round onto one line or one pixel give zero area and draw nothing.
		if (triangle.Area() == 0.0)
		{
			return;
		}
		Vector3 depths = new Vector3(vertexA.bfvp().buau, vertexB.bfvp().buau, vertexC.bfvp().buau);
		Vector3 uCoords = new Vector3(vertexA.bfvq(), vertexB.bfvq(), vertexC.bfvq());
		Vector3 vCoords = new Vector3(vertexA.bfvr(), vertexB.bfvr(), vertexC.bfvr());
		LineRasterizer edge1 = new LineRasterizer(point, point2);
		LineRasterizer edge2 = new LineRasterizer(point2, point3);
		LineRasterizer edge3 = new LineRasterizer(point3, point);
		// For each row, the span runs from the first point to the last point that any of the three
		// edges reports on that row.
		for (int y = Math.Min(Math.Min(point.Y, point2.Y), point3.Y); y <= Math.Max(Math.Max(point.Y, point2.Y), point3.Y); y++)
		{
			int minX = int.MaxValue;
			int maxX = -1;
			ArrayList rowPoints = edge1.PointsOnRow(y);
			// A null result from the first edge ends the whole loop, not just this row.
			if (rowPoints == null)
			{
				break;
			}
			// If no edge has points on a row, minX stays int.MaxValue and maxX stays -1, so the
			// inner loop does not run.
			if (rowPoints.Count > 0)
			{
				minX = Math.Min(minX, ((Point)rowPoints[0]).X);
				maxX = Math.Max(maxX, ((Point)rowPoints[rowPoints.Count - 1]).X);
			}
			rowPoints = edge2.PointsOnRow(y);
			if (rowPoints.Count > 0)
			{
				minX = Math.Min(minX, ((Point)rowPoints[0]).X);
				maxX = Math.Max(maxX, ((Point)rowPoints[rowPoints.Count - 1]).X);
			}
			rowPoints = edge3.PointsOnRow(y);
			if (rowPoints.Count > 0)
			{
				minX = Math.Min(minX, ((Point)rowPoints[0]).X);
				maxX = Math.Max(maxX, ((Point)rowPoints[rowPoints.Count - 1]).X);
			}
			for (int x = minX; x <= maxX; x++)
			{
				Vector3 barycentric = triangle.GetBarycentric(new Point(x, y));
				double depth = Vector3.Dot(barycentric, depths);
				// Smaller depth counts as nearer. A pixel is written only when the stored value is
				// strictly greater, so the buffer must start with large values, and an equal depth
				// keeps the earlier pixel.
				if (!(depthBuffer[x, y] > depth))
				{
					continue;
				}
				depthBuffer[x, y] = depth;
				// Coordinates are scaled by brsd() and brse(), the same bounds that
				// GetClampedPixel uses for x and y. The integer part picks the texel and the
				// fraction sets the weights.
				double u = Vector3.Dot(barycentric, uCoords) * texture.brsd();
				double v = Vector3.Dot(barycentric, vCoords) * texture.brse();
				int texX = (int)u;
				int texY = (int)v;
				double fracX = u - texX;
				double fracY = v - texY;
				double fracX2 = fracX * fracX;
				double invFracX2 = (1.0 - fracX) * (1.0 - fracX);
				double fracY2 = fracY * fracY;
				double invFracY2 = (1.0 - fracY) * (1.0 - fracY);
				// Each weight sums squared fractions toward the opposite side. At fracX = fracY =
				// 0 the raw weights 2, 1, 0, 1 divide by 4 to give 0.5, 0.25, 0, 0.25, so the
				// texel at (texX, texY) gets half the blend.
				double weight00 = invFracX2 + invFracY2;
				double weight10 = fracX2 + invFracY2;
				double weight11 = fracX2 + fracY2;
				double weight01 = invFracX2 + fracY2;
				double weightSum = weight00 + weight10 + weight11 + weight01;
				weight00 /= weightSum;
				weight10 /= weightSum;
				weight11 /= weightSum;
				weight01 /= weightSum;
				Color color = GetClampedPixel(texture, texX, texY);
				Color color2 = GetClampedPixel(texture, texX + 1, texY);
				Color color3 = GetClampedPixel(texture, texX + 1, texY + 1);
				Color color4 = GetClampedPixel(texture, texX, texY + 1);
				// Alpha is blended but not multiplied by intensity, and every channel is capped at
				// 255 before rounding.
				double alpha = Math.Round(Math.Min(color.A * weight00 + color2.A * weight10 + color3.A * weight11 + color4.A * weight01, 255.0));
				double red = Math.Round(Math.Min((color.R * weight00 + color2.R * weight10 + color3.R * weight11 + color4.R * weight01) * intensity, 255.0));
				double green = Math.Round(Math.Min((color.G * weight00 + color2.G * weight10 + color3.G * weight11 + color4.G * weight01) * intensity, 255.0));
				double blue = Math.Round(Math.Min((color.B * weight00 + color2.B * weight10 + color3.B * weight11 + color4.B * weight01) * intensity, 255.0));
				target.brsb(x, y, (int)alpha, (int)red, (int)green, (int)blue);
			}
		}
	}

	public void Rasterize(double[,] depthBuffer, ijb target, ijb texture, Matrix4 transform)
	{
		// Only the positions are divided by W; the texture coordinates are copied unchanged.
		Vec4 projectedA = vertexA.bfvp().ToVector4() * transform;
		double wA = projectedA.W;
		projectedA /= wA;
		Vec4 projectedB = vertexB.bfvp().ToVector4() * transform;
		double wB = projectedB.W;
		projectedB /= wB;
		Vec4 projectedC = vertexC.bfvp().ToVector4() * transform;
		double wC = projectedC.W;
		projectedC /= wC;
		TexturedVertex point = new TexturedVertex(projectedA.ToVector3(), vertexA.bfvq(), vertexA.bfvr());
		TexturedVertex point2 = new TexturedVertex(projectedB.ToVector3(), vertexB.bfvq(), vertexB.bfvr());
		TexturedVertex point3 = new TexturedVertex(projectedC.ToVector3(), vertexC.bfvq(), vertexC.bfvr());
		ShadedTriangle projected = new ShadedTriangle(point, point2, point3);
		projected.intensity = intensity;
		projected.shadeColor = shadeColor;
		projected.Rasterize(depthBuffer, target, texture, wA, wB, wC);
	}

	/// <summary>
	/// Coordinates past an edge read the edge texel, so texX + 1 at the last column samples that
	/// column again.
	/// </summary>
	private Color GetClampedPixel(ijb image, int x, int y)
	{
		x = Math.Max(0, x);
		x = Math.Min(image.brsd() - 1, x);
		y = Math.Max(0, y);
		y = Math.Min(image.brse() - 1, y);
		return image.brsb(x, y);
	}

	/// <summary>
	/// Compares the two edges leaving A and reports a triangle as degenerate when Vector3.Angle
	/// returns less than 0.01 in magnitude.
	/// </summary>
	public bool IsDegenerate()
	{
		Vector3 edge1 = vertexB.bfvp() - vertexA.bfvp();
		Vector3 edge2 = vertexC.bfvp() - vertexA.bfvp();
		return Math.Abs(Vector3.Angle(edge1, edge2)) < 0.01;
	}
}
