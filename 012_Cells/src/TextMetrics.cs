/*
 * Captures a shape's position and size, either from explicit integers or read from a CellData; for
 * range shapes only the bounds' width and height are taken.
 */
using System;
using System.Collections;

internal sealed class TextMetrics
{

	internal CellData Data;

	internal double WidthUnits;

	internal double HeightUnits;

	internal double OffsetX;

	internal double OffsetY;

	internal int FirstIndex;

	internal int SecondIndex;

	internal cgq StyleInfo;

	internal ExportRequest2 TextFormat;

	internal Hashtable Attributes;

	internal string PrimaryText;

	internal string SecondaryText;

	internal string Description;

	internal TextMetrics(int firstIndex, int height, int secondIndex, int width, int offsetX, int offsetY)
	{
		this.FirstIndex = firstIndex;
		this.SecondIndex = secondIndex;
		this.HeightUnits = (double)height;
		this.WidthUnits = (double)width;
		this.OffsetY = (double)offsetY;
		this.OffsetX = (double)offsetX;
	}

	internal TextMetrics(CellData data)
	{
		this.Data = data;
		if (data.GetKind() == ShapeKind4.Range)
		{
			DiagramShape bounds = ((SpreadsheetRange)(object)data).Bounds();
			// For ranges, width goes into FirstIndex and height into SecondIndex, and the size and
			// offset fields stay zero.
			this.FirstIndex = bounds.Width();
			this.SecondIndex = bounds.Height();
			return;
		}
		Anchor anchor = data.GetRawAnchor();
		// Reads happen under the absolute anchor, and the original anchor is restored afterwards,
		// so the data's anchor ends up as it was.
		data.ApplyAnchor(Anchor.Absolute);
		this.FirstIndex = data.GetLeft();
		this.SecondIndex = data.GetTop();
		this.WidthUnits = data.albz();
		this.HeightUnits = data.alcc();
		this.OffsetY = data.GetWidthPixels();
		this.OffsetX = data.albv();
		data.ApplyAnchor(anchor);
	}
}
