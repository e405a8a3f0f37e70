/*
 * Holds one serialized path record: an index, start and end points, a point array, a raw byte
 * payload and integer flags, each behind a plain property marked for serialization. The setters
 * store the given array references as they are, so the Points and Data arrays are shared between
 * whoever sets them and whoever reads them.
 */
using System;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

[Configuration(FormatKind.Serialized)]
internal sealed class CdrPathObject2 : CdrGraphicObject
{
	private int index;

	private PointD start;

	private PointD end;

	private PointD[] points;

	private byte[] data;

	private int flags;

	public CdrPathObject2()
	{
	}

	[Serialized]
	public int Index
	{
		get
		{
			return this.index;
		}
		set
		{
			this.index = value;
		}
	}

	[Serialized]
	public PointD Start
	{
		get
		{
			return this.start;
		}
		set
		{
			this.start = value;
		}
	}

	[Serialized]
	public PointD End
	{
		get
		{
			return this.end;
		}
		set
		{
			this.end = value;
		}
	}

	[Serialized]
	public PointD[] Points
	{
		get
		{
			return this.points;
		}
		set
		{
			this.points = value;
		}
	}

	[Serialized]
	public byte[] Data
	{
		get
		{
			return this.data;
		}
		set
		{
			this.data = value;
		}
	}

	[Serialized]
	public int Flags
	{
		get
		{
			return this.flags;
		}
		set
		{
			this.flags = value;
		}
	}
}
