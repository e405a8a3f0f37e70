/*
 * Holds what a TIFF frame is built on: the canvas it belongs to, its options, its rectangle and
 * its list of tag data types. The constructor rejects a null canvas or null options, and it uses
 * the canvas bounds when the given rectangle is empty. The Hook methods do nothing here and act
 * only where a subclass overrides them. The nested TagMatcher tests a data type against a single
 * tag id.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;

internal class TiffFrameBase
{
	private RasterCanvas container;

	private TiffImageOptions fileContext;

	private Rectangle bounds;

	private List<TiffDataType> dataTypes;

	protected TiffFrameBase(RasterCanvas tiffImage, TiffImageOptions structUtils, Rectangle imgRect)
	{
		if (tiffImage == null)
		{
			throw new ArgumentNullException("tiffImage");
		}
		if (structUtils == null)
		{
			throw new ArgumentNullException("structUtils");
		}
		container = tiffImage;
		fileContext = structUtils;
		bounds = imgRect;
		dataTypes = new List<TiffDataType>();
		// An empty imgRect is replaced with the canvas bounds only here; GetBounds returns the
		// stored value and does not recompute it.
		if (bounds.IsEmpty)
		{
			bounds = tiffImage.GetBounds();
		}
	}

	public RasterCanvas GetContainer()
	{
		return container;
	}

	public TiffImageOptions GetFileContext()
	{
		return fileContext;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	/// <summary>
	/// Returns the stored list itself, so a caller's changes to it show in this frame.
	/// </summary>
	public virtual List<TiffDataType> GetDataTypes()
	{
		return dataTypes;
	}

	public virtual void SetDataTypes(List<TiffDataType> tags)
	{
		if (tags == null)
		{
			throw new ArgumentNullException("tags");
		}
		// Keeps the caller's list itself, not a copy; refusing null means the base GetDataTypes
		// never returns null.
		dataTypes = tags;
	}

	/// <summary>
	/// Each Hook is an empty virtual method, and calling it on this class has no effect.
	/// </summary>
	public virtual void Hook01()
	{
	}

	public virtual void Hook02()
	{
	}

	public virtual void Hook03()
	{
	}

	public virtual void Hook04()
	{
	}

	public virtual void Hook05()
	{
	}

	public virtual void Hook06()
	{
	}

	public virtual void Hook07()
	{
	}

	public virtual void Hook08()
	{
	}

	public virtual void Hook09()
	{
	}

	public virtual void Hook10()
	{
	}

	public virtual void Hook11()
	{
	}

	public virtual void Hook12()
	{
	}

	public virtual void Hook13()
	{
	}

	public virtual void Hook14()
	{
	}

	public virtual void Hook15()
	{
	}

	public virtual void Hook16()
	{
	}

	public virtual void Hook17()
	{
	}

	public virtual void Hook18()
	{
	}

	public virtual void Hook19()
	{
	}

	public virtual void Hook20()
	{
	}

	public virtual void Hook21()
	{
	}

	public virtual void Hook22()
	{
	}

	public virtual void Hook23()
	{
	}

	public virtual void Hook24()
	{
	}

	public virtual void Hook25()
	{
	}

	public virtual void Hook26()
	{
	}

	public virtual void Hook27()
	{
	}

	public virtual void Hook28()
	{
	}

	public virtual void Hook29()
	{
	}

	public virtual void Hook30()
	{
	}

	public virtual void Hook31()
	{
	}

	public virtual void Hook32()
	{
	}

	public virtual void Hook33()
	{
	}

	public virtual void Hook34()
	{
	}

	public virtual void Hook35()
	{
	}

	public virtual void Hook36()
	{
	}

	public virtual void Hook37()
	{
	}

	public virtual void Hook38()
	{
	}

	public virtual void Hook39()
	{
	}

	public virtual void Hook40()
	{
	}

	public virtual void Hook41()
	{
	}

	public virtual void Hook42()
	{
	}

	public virtual void Hook43()
	{
	}

	public virtual void Hook44()
	{
	}

	public virtual void Hook45()
	{
	}

	public virtual void Hook46()
	{
	}

	public virtual void Hook47()
	{
	}

	public virtual void Hook48()
	{
	}

	public virtual void Hook49()
	{
	}

	public virtual void Hook50()
	{
	}

	public virtual void Hook51()
	{
	}

	public virtual void Hook52()
	{
	}

	public virtual void Hook53()
	{
	}

	public virtual void Hook54()
	{
	}

	public virtual void Hook55()
	{
	}

	public virtual void Hook56()
	{
	}

	public virtual void Hook57()
	{
	}

	public virtual void Hook58()
	{
	}

	public virtual void Hook59()
	{
	}

	public virtual void Hook60()
	{
	}

	public virtual void Hook61()
	{
	}

	public virtual void Hook62()
	{
	}

	public virtual void Hook63()
	{
	}

	public virtual void Hook64()
	{
	}

	public virtual void Hook65()
	{
	}

	public virtual void Hook66()
	{
	}

	public virtual void Hook67()
	{
	}

	public virtual void Hook68()
	{
	}

	public virtual void Hook69()
	{
	}

	public virtual void Hook70()
	{
	}

	public virtual void Hook71()
	{
	}

	public virtual void Hook72()
	{
	}

	public virtual void Hook73()
	{
	}

	public virtual void Hook74()
	{
	}

	public virtual void Hook75()
	{
	}

	public virtual void Hook76()
	{
	}

	public virtual void Hook77()
	{
	}

	public virtual void Hook78()
	{
	}

	public virtual void Hook79()
	{
	}

	public virtual void Hook80()
	{
	}

	public virtual void Hook81()
	{
	}

	public virtual void Hook82()
	{
	}

	public virtual void Hook83()
	{
	}

	public virtual void Hook84()
	{
	}

	public virtual void Hook85()
	{
	}

	public virtual void Hook86()
	{
	}

	public virtual void Hook87()
	{
	}

	public virtual void Hook88()
	{
	}

	public virtual void Hook89()
	{
	}

	public virtual void Hook90()
	{
	}

	public virtual void Hook91()
	{
	}

	/// <summary>
	/// Holds one tag id, so a single instance can test many data types; Matches is true only for a
	/// data type with the same TagId.
	/// </summary>
	private sealed class TagMatcher
	{
		public TiffTags TagId;

		internal bool Matches(TiffDataType dataType)
		{
			return dataType.TagId == TagId;
		}
	}
}
