/*
 * Abstract record base with a quality value and an enabled flag, defaulting to 100 and true.
 * Subclasses supply the level and color, and the base reports fixed version and reserved values.
 */
using System.Diagnostics;
using SelneNo;

internal abstract class ImageOptionsBase3 : BinaryRecordBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int quality;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isEnabled;

	public abstract short Level { get; internal set; }

	public int Quality { get { return quality; } set { quality = value; } }

	public bool IsEnabled { get { return isEnabled; } set { isEnabled = value; } }

	protected ImageOptionsBase3()
	{
		IsEnabled = true;
		Quality = 100;
	}

	public abstract Color GetColor();

	public abstract void SetColor(Color color);

	public override int GetVersion()
	{
		return 1885890156;
	}

	public override int GetReserved()
	{
		return 4;
	}
}
