/*
 * Holds the state of one legend entry in a WorkbookView: selection, visibility, background mode, a
 * style index and a FontSpec built lazily. The font is seeded from the workbook style at
 * styleIndex or from the view's default font. Visibility is mirrored by attaching or clearing a
 * ChartRegion on that font through tig.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using System.Xml.Serialization;
using Aspose.Cells.GridDesktop;

internal sealed class LegendEntryItem
{
	[Tracked]
	private WorkbookView view;

	private bool selected;

	private FontSpec font;

	private int styleIndex = -1;

	private int seriesIndex;

	private bool visible = true;

	private FileFormat2 backgroundMode;

	internal LegendEntryItem(WorkbookView workbookView, int index)
	{
		this.view = workbookView;
		this.seriesIndex = index;
	}

	public bool Selected()
	{
		return this.selected;
	}

	public void Selected(bool value)
	{
		this.selected = value;
	}

	public FontSpec GetOrCreateFormat()
	{
		// The font is built once and cached, so later changes to styleIndex don't affect it.
		if (this.font == null)
		{
			this.font = new FormattedItem(this.view.kft().bwqe(), this.view.kft());
			this.font.tit(10);
			if (this.styleIndex != -1)
			{
				FontSpec source = this.view.kft().bwqe().bcxb().bgfc(this.styleIndex);
				this.font.CopyFrom(source, null);
				ChartRegion region = this.view.kft().bwpa(this.styleIndex);
				if (region != null)
				{
					// The style's region is copied into a fresh ChartRegion rather than shared.
					ChartRegion copy = new ChartRegion(region.bdod, 0, false);
					copy.bdoe(region);
					this.font.tig(copy);
				}
			}
			else
			{
				FontSpec defaultFont = this.view.kgg();
				if (defaultFont != null)
				{
					this.font.CopyFrom(defaultFont, null);
				}
				// With no style, a region is attached only while the entry is visible, just as
				// Visible(true) would add it.
				if (this.IsVisible())
				{
					this.font.tig(new ChartRegion(this.view.kft(), this.font.tiz(), true));
				}
			}
		}
		return this.font;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Obsolete("Use LegendEntry.Font property instead.")]
	[Browsable(false)]
	[InternalUse]
	public FontSpec Font
	{
		get
		{
			return this.GetOrCreateFormat();
		}
	}

	internal FontSpec GetFormat()
	{
		// Unlike GetOrCreateFormat, this never builds the font. It returns null when there is
		// neither a font nor a style, and the style's own FontSpec when only a style exists.
		if (this.font != null || this.styleIndex == -1)
		{
			return this.font;
		}
		return this.view.kft().bwqe().bcxb().bgfc(this.styleIndex);
	}

	internal int GetStyleIndex()
	{
		return this.styleIndex;
	}

	internal void SetStyleIndex(int value)
	{
		this.styleIndex = value;
	}

	public bool AutoScale()
	{
		return this.GetOrCreateFormat().GetBinding().anii();
	}

	public void AutoScale(bool value)
	{
		this.GetOrCreateFormat().GetBinding().anii(value);
	}

	internal int GetSeriesIndex()
	{
		return this.seriesIndex;
	}

	internal void SetSeriesIndex(int value)
	{
		this.seriesIndex = value;
	}

	public bool IsVisible()
	{
		return this.visible;
	}

	public void Visible(bool value)
	{
		if (this.visible == value)
		{
			return;
		}
		// Turning visibility on reattaches a region only if the font already exists. Turning it
		// off forces the font into existence so its region can be cleared.
		if (value)
		{
			if (this.font != null)
			{
				this.font.tig(new ChartRegion(this.view.kft(), this.font.tiz(), true));
			}
		}
		else
		{
			this.GetOrCreateFormat().tig(null);
		}
		this.visible = value;
	}

	/// <summary>
	/// Writes the same field as Visible, but leaves the font's region alone.
	/// </summary>
	internal void SetBackgroundFlag(bool value)
	{
		this.visible = value;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Obsolete("Use LegendEntry.BackgroundMode property instead.")]
	[Browsable(false)]
	[InternalUse]
	public FileFormat2 BackgroundMode
	{
		get
		{
			return this.backgroundMode;
		}
		set
		{
			this.backgroundMode = value;
		}
	}

	public FileFormat2 GetBackgroundMode()
	{
		return this.backgroundMode;
	}

	public void SetBackgroundMode(FileFormat2 value)
	{
		this.backgroundMode = value;
	}

	internal void CopyFrom(LegendEntryItem other)
	{
		this.visible = other.visible;
		this.backgroundMode = other.backgroundMode;
		this.selected = other.selected;
		// The copy never keeps a style link, because another entry's style is flattened into a
		// private FontSpec. Calling other.GetOrCreateFormat here also builds the other entry's
		// font if it only had a style.
		this.styleIndex = -1;
		if (other.font != null || other.styleIndex != -1)
		{
			this.font = new FormattedItem(this.view.kft().bwqe(), this.view.kft());
			this.font.CopyFrom(other.GetOrCreateFormat(), null);
			if (other.GetOrCreateFormat().til() != null && other.visible)
			{
				ChartRegion region = other.GetOrCreateFormat().til();
				ChartRegion copy = new ChartRegion(this.view.kft(), 0, false);
				copy.bdoe(region);
				this.font.tig(copy);
			}
		}
		else
		{
			this.font = null;
		}
	}
}
