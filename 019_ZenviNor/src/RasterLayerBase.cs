/*
 * Base for writers that fill runs in a bit state from a TIFF strip reader. The photometric type
 * and ARGB colour come from the appearance; when that is null they keep their default values.
 * WriteRun picks a fill rule based on the type, and Bind swaps the target state used by later
 * writes.
 */
using System;
using ZenviNor.CadExceptions.ImageFormats;

internal abstract class RasterLayerBase
{
	protected readonly TiffStripReader2 canvas;

	private readonly PhotometricType photometricType;

	private readonly int argbColor;

	private IBitState bitState;

	/// <summary>
	/// The reader and state are kept as given; only the appearance is read here, once.
	/// </summary>
	protected RasterLayerBase(TiffStripReader2 reader, IBitState state, EntityAppearance appearance)
	{
		canvas = reader;
		bitState = state;
		if (appearance != null)
		{
			photometricType = appearance.GetLineWeight();
			argbColor = appearance.GetColor().ToArgb();
		}
	}

	protected IBitState GetBitState()
	{
		return this.bitState;
	}

	/// <summary>
	/// Later WriteRun calls act on the state given here.
	/// </summary>
	public virtual void Bind(IBitState state)
	{
		this.bitState = state;
	}

	public void MoveToStrip(int index)
	{
		canvas.SetStripIndex(index);
	}

	protected void WriteRun(string message)
	{
		WriteRun(photometricType, message);
	}

	/// <summary>
	/// INTENSITY fills width + 1 positions. MATERIAL reads a count from the strip reader and fills
	/// that many. TRANSPARENT throws a TiffImageException naming the current strip index and the
	/// message. Any other type throws ArgumentException.
	/// </summary>
	protected void WriteRun(PhotometricType type, string message)
	{
		switch (type)
		{
		case PhotometricType.INTENSITY:
			GetBitState().SetRange(GetBitState().GetWidth() + 1, argbColor);
			break;
		case PhotometricType.MATERIAL:
		{
			int value = canvas.ReadNext(GetBitState().GetWidth());
			GetBitState().SetRange(value, argbColor);
			break;
		}
		case PhotometricType.TRANSPARENT:
		{
			string text = ResourceStrings2.GetString(-923663325);
			int stripIndex = canvas.GetStripIndex();
			throw new TiffImageException(text + stripIndex + ResourceStrings2.GetString(-923663304) + message);
		}
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923663338));
		}
	}
}
