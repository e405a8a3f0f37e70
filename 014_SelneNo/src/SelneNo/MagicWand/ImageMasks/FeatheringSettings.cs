/*
 * Holds the size and mode used for feathering, starting at size 5 in Adjusted mode; neither setter
 * checks its value.
 */
using SelneNo.MagicWand;

namespace SelneNo.MagicWand.ImageMasks;

public class FeatheringSettings
{
	private int size;

	private FeatheringMode mode;

	public FeatheringSettings()
	{
		Size = 5;
		Mode = FeatheringMode.Adjusted;
	}

	public int Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
		}
	}

	public FeatheringMode Mode
	{
		get
		{
			return mode;
		}
		set
		{
			mode = value;
		}
	}
}
