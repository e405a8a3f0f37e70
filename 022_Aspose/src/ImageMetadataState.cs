/*
 * Header-like record built on LazyBlock. The first constructor fills in defaults: version 1, a
 * fixed magic constant, 2048 units with a bounding box from 0 to 2048 on both axes, and both
 * timestamps at local now. The second constructor only forwards to the base and leaves each field
 * at its zero value.
 */
using System;

internal sealed class ImageMetadataState : LazyBlock
{
	private float version;

	private ushort flags;

	private float fontRevision;

	private uint checksumAdjustment;

	private uint magicNumber;

	private uint unitsPerEm;

	private DateTime created;

	private DateTime modified;

	private short xMin;

	private short yMin;

	private short xMax;

	private short yMax;

	private ushort macStyle;

	private ushort lowestRecPpem;

	private short fontDirectionHint;

	private short indexToLocFormat;

	private short glyphDataFormat;

	internal long checksumAdjustmentOffset;

	internal ImageMetadataState(ProcessingContext context, FontFile spooler)
		: base(context, spooler)
	{
		version = 1f;
		flags = 0;
		fontRevision = 0f;
		checksumAdjustment = 0u;
		magicNumber = 1594834165u;
		unitsPerEm = 2048u;
		created = DateTime.Now;
		modified = DateTime.Now;
		xMin = 0;
		yMin = 0;
		// 2048 fits in a short, but a units value above 32767 would wrap to a negative number
		// here.
		xMax = (short)unitsPerEm;
		yMax = (short)unitsPerEm;
		macStyle = 0;
		lowestRecPpem = 6;
		fontDirectionHint = 0;
		indexToLocFormat = 1;
		glyphDataFormat = 0;
	}

	internal ImageMetadataState(CodestreamSource a_font, uint a_id, uint a_name_index, uint a_height)
		: base(a_font, a_id, a_name_index, a_height)
	{
	}
}
