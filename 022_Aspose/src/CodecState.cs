/*
 * Mutable record of seven integers that all start at zero: Red, Green and Blue can be read from
 * anywhere but set only inside the assembly, while Alpha, Depth, Index and Offset are wholly
 * internal.
 */
using System;

internal sealed class CodecState
{
	/// <summary>
	/// These assignments match the fields' default values, so every new instance is all zeros.
	/// </summary>
	internal CodecState()
	{
		this.Red = 0;
		this.Green = 0;
		this.Blue = 0;
		this.Alpha = 0;
		this.Depth = 0;
		this.Index = 0;
		this.Offset = 0;
	}

	public int Red
	{
		get
		{
			return this.red;
		}
		internal set
		{
			this.red = value;
		}
	}

	public int Green
	{
		get
		{
			return this.green;
		}
		internal set
		{
			this.green = value;
		}
	}

	public int Blue
	{
		get
		{
			return this.blue;
		}
		internal set
		{
			this.blue = value;
		}
	}

	internal int Alpha
	{
		get
		{
			return this.alpha;
		}
		set
		{
			this.alpha = value;
		}
	}

	internal int Depth
	{
		get
		{
			return this.depth;
		}
		set
		{
			this.depth = value;
		}
	}

	internal int Index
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

	internal int Offset
	{
		get
		{
			return this.offset;
		}
		set
		{
			this.offset = value;
		}
	}

	private int red;

	private int green;

	private int blue;

	private int alpha;

	private int depth;

	private int index;

	private int offset;
}
