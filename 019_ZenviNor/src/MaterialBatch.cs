/*
 * Groups one material, its vertex layout and the triangle faces drawn with them, so faces can be
 * emitted per material.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.GLB;

internal struct MaterialBatch
	{
	internal	Material Material;
	internal	Layout Layout;
	internal	IEnumerable<TriangleIndex> Faces;
	internal MaterialBatch(Material material, Layout layout, IEnumerable<TriangleIndex> faces)
		{
		this.Material = material;
		this.Layout = layout;
		Faces = faces;
		}
	}
