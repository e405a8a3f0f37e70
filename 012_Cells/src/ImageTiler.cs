/*
 * Builds a textured mesh for a shape whose picture face has a curved bevel. The constructor copies
 * the image into a texture twice as wide, with the left half as drawn and the right half mirrored.
 * It then maps the face into normalized coordinates where the longer side spans -1 to 1. Vertex
 * groups follow for the bevel rings, an optional inset ring and center face, and a back face; each
 * group of four goes to AddQuad in order, into a triangles array sized up front from the number of
 * bevel passes.
 */
using System;
using System.Drawing;

internal sealed class ImageTiler : MeshBuilderBase
{
	public ImageTiler(float width, float height, Bitmap image, ShapeElement shape)
	{
		// Rounds to the nearest pixel for non-negative sizes: 10.4 gives 10, 10.5 gives 11.
		pixelWidth = (int)(width + 0.5);
		pixelHeight = (int)(height + 0.5);
		element = shape;
		SetTexture(new Bitmap(image.Width * 2, image.Height));
		using (Graphics g = Graphics.FromImage(GetTexture()))
		{
			g.DrawImage(image, 0, 0, image.Width, image.Height);
			// A negative width drawn from x equal to twice the image width puts a mirrored copy in
			// the right half, so u 0 to 0.5 is the picture and u 0.5 to 1 its mirror.
			g.DrawImage(image, image.Width * 2, 0, -image.Width, image.Height);
		}

		float extentX = (float)UnitConverter3.ToPixels(shape.ExtentXRaw());
		float extentY = (float)UnitConverter3.ToPixels(shape.ExtentYRaw());
		float depth = 0f;

		// Dividing by the longer side normalizes the face: 200 by 100 gives right 1 and top 0.5,
		// and the bevel width and depth are scaled by the same factor.
		double scale = Math.Max(width, height);
		double minSide = Math.Min(width, height);
		double offset = depth / scale;
		double bevel = extentX / scale;
		double bevelDepth = extentY / scale;

		double right = width / scale;
		double left = -right;
		double top = height / scale;
		double bottom = -top;
		double back = 0.0;
		double front = 0.0;
		right += offset;
		top += offset;
		back += offset;
		bottom += offset;
		left += offset;
		front += offset;
		double inset = bevel * 0.75;

		Vector3[] corners = new Vector3[]{
							new Vector3(left, top, front),
							new Vector3(right, top, front),
							new Vector3(right, bottom, front),
							new Vector3(left, bottom, front),
							new Vector3(right, top, back),
							new Vector3(left, top, back),
							new Vector3(left, bottom, back),
							new Vector3(right, bottom, back)};

		double step = 2.0 / scale;
		double previousDepth = 0.0;
		int count = 0;
		// With scale as the longer side, radius works out to 1; depthScale makes z = -depthScale *
		// sqrt(1 - (d - 1)^2) reach -bevelDepth where d equals the bevel width as computed above,
		// before the clamp below.
		double radius = Math.Max(right - left, top - bottom) / 2.0;
		double radiusSquared = radius * radius;
		double depthScale = bevelDepth / Math.Sqrt(1.0 - (radius - bevel) * (radius - bevel) / radiusSquared);

		// limit is half the shorter side in normalized units (0.5 for 200 by 100); capping bevel,
		// then bevel plus inset, keeps opposite edges from passing the center.
		double limit = minSide / scale;
		if (bevel > limit)
			bevel = limit;
		if (bevel + inset > limit)
			inset = limit - bevel;

		// These turn a normalized distance from an edge into a fraction of that side; for 200 by
		// 100, vScale is 1, so a distance of 0.25 gives v 0.25, and u is halved later to stay in
		// the left half of the texture.
		double uScale = 0.5;
		double vScale = 0.5 / limit;
		if (height > width)
		{
			uScale = 0.5 / limit;
			vScale = 0.5;
		}

		// Sixteen vertices per bevel pass, e.g. bevel/step of 2.5 gives (int)3.5 = 3 passes and 48
		// vertices; sixteen more cover the inset ring and four the center face when those are
		// built.
		int rowCount = (int)(bevel / step + 1.0) * 16;
		if (bevel < limit)
		{
			rowCount = rowCount + 16;

			if (bevel + inset < limit)
			{
				rowCount = rowCount + 4;
			}
		}

		TexturedVertex[] vts = new TexturedVertex[rowCount];
		// Sized as half the vertex count plus two more for the back face quad added last.
		triangles = new ShadedTriangle[rowCount / 2 + 2];
		double j = 0.0;

		// Each pass adds one ring of width step as four strips (left, bottom, right, top), with
		// the outer edge at the previous pass's depth and the inner edge at z.
		while (j < bevel)
		{
			double x0 = left + j;
			double x1 = left + j + step;
			// z is taken at j + step before the last step is shortened, so on the final pass it
			// can overshoot the bevel width; the clamp keeps it from going below -bevelDepth.
			double z = -depthScale * Math.Sqrt(1.0 - (j + step - radius) * (j + step - radius) / radiusSquared);

			if (z < -bevelDepth)
				z = -bevelDepth;

			double outerZ = front + previousDepth;
			double innerZ = front + z;
			double y0 = bottom + j;
			double y1 = top - j;

			if (j + step > bevel)
				step = bevel - j;

			double next = j + step;
			double uOuter = j * uScale / 2.0;
			double uInner = next * uScale / 2.0;
			double uOuterFar = (1.0 - j * uScale) / 2.0;
			double uInnerFar = (1.0 - next * uScale) / 2.0;
			double vOuter = j * vScale;
			double vInner = next * vScale;
			double vOuterFar = 1.0 - j * vScale;
			double vInnerFar = 1.0 - next * vScale;

			vts[count++] = new TexturedVertex(new Vector3(x0, y1, outerZ), uOuter, vOuter);
			vts[count++] = new TexturedVertex(new Vector3(x1, y1 - step, innerZ), uInner, vInner);
			vts[count++] = new TexturedVertex(new Vector3(x1, y0 + step, innerZ), uInner, vInnerFar);
			vts[count++] = new TexturedVertex(new Vector3(x0, y0, outerZ), uOuter, vOuterFar);

			x0 = left + j;
			x1 = right - j;
			y0 = bottom + j;
			y1 = bottom + next;

			vts[count++] = new TexturedVertex(new Vector3(x0 + step, y1, innerZ), uInner, vInnerFar);
			vts[count++] = new TexturedVertex(new Vector3(x1 - step, y1, innerZ), uInnerFar, vInnerFar);
			vts[count++] = new TexturedVertex(new Vector3(x1, y0, outerZ), uOuterFar, vOuterFar);
			vts[count++] = new TexturedVertex(new Vector3(x0, y0, outerZ), uOuter, vOuterFar);

			x0 = right - j;
			x1 = right - j - step;
			y0 = bottom + j;
			y1 = top - j;

			vts[count++] = new TexturedVertex(new Vector3(x0, y1, outerZ), uOuterFar, vOuter);
			vts[count++] = new TexturedVertex(new Vector3(x0, y0, outerZ), uOuterFar, vOuterFar);
			vts[count++] = new TexturedVertex(new Vector3(x1, y0 + step, innerZ), uInnerFar, vInnerFar);
			vts[count++] = new TexturedVertex(new Vector3(x1, y1 - step, innerZ), uInnerFar, vInner);

			x0 = left + j;
			x1 = right - j;
			y0 = top - j;
			y1 = top - next;

			vts[count++] = new TexturedVertex(new Vector3(x0, y0, outerZ), uOuter, vOuter);
			vts[count++] = new TexturedVertex(new Vector3(x1, y0, outerZ), uOuterFar, vOuter);
			vts[count++] = new TexturedVertex(new Vector3(x1 - step, y1, innerZ), uInnerFar, vInner);
			vts[count++] = new TexturedVertex(new Vector3(x0 + step, y1, innerZ), uInner, vInner);

			// previousDepth starts at 0, so the outermost edge lies on the front plane, and each
			// ring's inner depth becomes the next ring's outer depth.
			previousDepth = z;
			j = j + step;
		}


		int triangleIndex = 0;

		for (int i = 0; i < count; i += 16)
		{
			AddQuad(ref triangleIndex, vts[i], vts[i + 1], vts[i + 2], vts[i + 3]);
			AddQuad(ref triangleIndex, vts[i + 4], vts[i + 5], vts[i + 6], vts[i + 7]);
			AddQuad(ref triangleIndex, vts[i + 8], vts[i + 9], vts[i + 10], vts[i + 11]);
			AddQuad(ref triangleIndex, vts[i + 12], vts[i + 13], vts[i + 14], vts[i + 15]);
		}

		// Points 0, 1, 4 and 5 lie at the bevel's inner edge at depth -bevelDepth; points 2, 3, 6
		// and 7 lie a further inset in, back on the front plane, and outline the center face.
		Vector3[] inner = new Vector3[]{
							new Vector3(left + bevel, bottom + bevel, front - bevelDepth),
							new Vector3(left + bevel, top - bevel, front - bevelDepth),
							new Vector3(left + bevel + inset, top - bevel - inset, front),
							new Vector3(left + bevel + inset, bottom + bevel + inset, front),
							new Vector3(right - bevel, top - bevel, front - bevelDepth),
							new Vector3(right - bevel, bottom + bevel, front - bevelDepth),
							new Vector3(right - bevel - inset, bottom + bevel + inset, front),
							new Vector3(right - bevel - inset, top - bevel - inset, front)};

		if (bevel < limit)
		{
			int start = count;
			double uEdge = bevel * uScale / 2.0;
			double uInset = (bevel + inset) * uScale / 2.0;
			double uEdgeFar = (1.0 - bevel * uScale) / 2.0;
			double uInsetFar = (1.0 - (inset + bevel) * uScale) / 2.0;
			double vEdge = bevel * vScale;
			double vInset = (bevel + inset) * vScale;
			double vEdgeFar = 1.0 - bevel * vScale;
			double vInsetFar = 1.0 - (inset + bevel) * vScale;

			vts[count++] = new TexturedVertex(inner[0], uEdge, vEdgeFar);
			vts[count++] = new TexturedVertex(inner[1], uEdge, vEdge);
			vts[count++] = new TexturedVertex(inner[2], uInset, vInset);
			vts[count++] = new TexturedVertex(inner[3], uInset, vInsetFar);
			vts[count++] = new TexturedVertex(inner[3], uInset, vInsetFar);
			vts[count++] = new TexturedVertex(inner[6], uInsetFar, vInsetFar);
			vts[count++] = new TexturedVertex(inner[5], uEdgeFar, vEdgeFar);
			vts[count++] = new TexturedVertex(inner[0], uEdge, vEdgeFar);
			vts[count++] = new TexturedVertex(inner[4], uEdgeFar, vEdge);
			vts[count++] = new TexturedVertex(inner[5], uEdgeFar, vEdgeFar);
			vts[count++] = new TexturedVertex(inner[6], uInsetFar, vInsetFar);
			vts[count++] = new TexturedVertex(inner[7], uInsetFar, vInset);
			vts[count++] = new TexturedVertex(inner[1], uEdge, vEdge);
			vts[count++] = new TexturedVertex(inner[4], uEdgeFar, vEdge);
			vts[count++] = new TexturedVertex(inner[7], uInsetFar, vInset);
			vts[count++] = new TexturedVertex(inner[2], uInset, vInset);

			AddQuad(ref triangleIndex, vts[start], vts[start + 1], vts[start + 2], vts[start + 3]);
			AddQuad(ref triangleIndex, vts[start + 4], vts[start + 5], vts[start + 6], vts[start + 7]);
			AddQuad(ref triangleIndex, vts[start + 8], vts[start + 9], vts[start + 10], vts[start + 11]);
			AddQuad(ref triangleIndex, vts[start + 12], vts[start + 13], vts[start + 14], vts[start + 15]);

			if (bevel + inset < limit)
			{
				vts[count++] = new TexturedVertex(inner[2], uInset, vInset);
				vts[count++] = new TexturedVertex(inner[7], uInsetFar, vInset);
				vts[count++] = new TexturedVertex(inner[6], uInsetFar, vInsetFar);
				vts[count++] = new TexturedVertex(inner[3], uInset, vInsetFar);

				AddQuad(ref triangleIndex, vts[start + 16], vts[start + 17], vts[start + 18], vts[start + 19]);
			}
		}

		// The back face uses u 0.5 to 1, the mirrored half, so each back corner samples the same
		// image edge as the front corner at its x.
		AddQuad(ref triangleIndex, new TexturedVertex(corners[4], 0.5, 0.0), new TexturedVertex(corners[5], 1.0, 0.0), new TexturedVertex(corners[6], 1.0, 1.0), new TexturedVertex(corners[7], 0.5, 1.0));
		SetPadding(shape.PaddingRight(), shape.PaddingTop(), shape.PaddingBottom());
	}
}
