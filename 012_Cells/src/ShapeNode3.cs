/*
 * Holds the formatting objects and layout values of one item owned by a DataPointCollection in a
 * ChartArea. Its brush set, line style, marker symbol and data label are created on first request.
 * Creating the line style or marker symbol applies chart-type defaults read through the owner, so
 * SetOwner should come before the first such request. The overridden Create methods hand the base
 * class the same instances the internal getters return. Dispose releases the data label and brush
 * set once.
 */
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class ShapeNode3 : RenderStateBase
{
	/// <summary>
	/// Set only through SetOwner; while null, RefreshFormat and RefreshFill return early, but
	/// Refresh, IsOutOfView and IndexInOwner dereference it unchecked.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private DataPointCollection owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private ChartArea chartArea;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BrushSet brushSet;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ChartLineStyle lineStyle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MarkerSymbol markerSymbol;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DataLabel2 dataLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float Scale2;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float posX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float posY;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float rotation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList links;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList anchors;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList markers;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsSelected2;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disposed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RectangleF bounds = RectangleF.Empty;

	internal ShapeNode3(ChartArea area)
	{
		chartArea = area;
	}

	/// <summary>
	/// The chained constructor stores the area first; Opacity and Scale are then set through
	/// base-class properties.
	/// </summary>
	internal ShapeNode3(ChartArea area, double opacity)
		: this(area)
	{
		Opacity = opacity;
	}

	internal ShapeNode3(ChartArea area, double opacity, double scale)
		: this(area, opacity)
	{
		Scale = scale;
	}

	/// <summary>
	/// Called right after lineStyle is created; for the matched chart types it dereferences
	/// lineStyle, so that field must be set. Types 37, 38, 39, 57, 62 and 64 get the ylo(3.0) call
	/// in both switches.
	/// </summary>
	internal void RefreshFormat()
	{
		if (owner == null || owner.aqjd() == null)
		{
			return;
		}
		ChartType2 chartType = owner.aqjd().knr();
		switch (chartType)
		{
		case (ChartType2)37:
		case (ChartType2)38:
		case (ChartType2)39:
		case (ChartType2)57:
		case (ChartType2)62:
		case (ChartType2)64:
			lineStyle.cblm().ylo(3.0);
			break;
		case (ChartType2)60:
			lineStyle.aede((FillStyle4)0);
			break;
		}
		chartType = owner.aqjd().knr();
		switch (chartType)
		{
		case (ChartType2)37:
		case (ChartType2)38:
		case (ChartType2)39:
		case (ChartType2)40:
		case (ChartType2)41:
		case (ChartType2)42:
		case (ChartType2)57:
		case (ChartType2)58:
		case (ChartType2)61:
		case (ChartType2)62:
		case (ChartType2)63:
		case (ChartType2)64:
			lineStyle.cblm().ylo(3.0);
			lineStyle.aedc().oyh((FilterKind2)2);
			lineStyle.aedc().oyh((RoundingKind)1);
			break;
		// Types 75 and 79 get a white cbll color instead of ylo(3.0), with the same two aedc
		// settings.
		case (ChartType2)75:
		case (ChartType2)79:
			lineStyle.cbll(Color.White);
			lineStyle.aedc().oyh((FilterKind2)2);
			lineStyle.aedc().oyh((RoundingKind)1);
			break;
		}
	}

	/// <summary>
	/// Needs markerSymbol set, as EnsureMarkerSymbol does just before calling it.
	/// </summary>
	internal void RefreshFill()
	{
		if (owner == null || owner.aqjd() == null)
		{
			return;
		}
		ChartType2 chartType = owner.aqjd().knr();
		switch (chartType)
		{
		case (ChartType2)37:
		case (ChartType2)38:
		case (ChartType2)39:
		case (ChartType2)57:
		case (ChartType2)62:
		case (ChartType2)64:
			markerSymbol.SetWriter((MarkerShape)1);
			break;
		}
	}

	internal DataPointCollection GetOwner()
	{
		return owner;
	}

	internal void SetOwner(DataPointCollection value)
	{
		owner = value;
	}

	[SpecialName]
	public sealed override IItemCollection GetRenderContext()
	{
		return owner;
	}

	internal ChartArea GetHost()
	{
		return chartArea;
	}

	internal BrushSet GetFrame()
	{
		EnsureBrushSet();
		return brushSet;
	}

	[SpecialName]
	public sealed override CellFormat5 CreateTextLayout()
	{
		EnsureBrushSet();
		return brushSet;
	}

	private void EnsureBrushSet()
	{
		if (brushSet == null)
		{
			brushSet = new BrushSet(chartArea, this, (CellKind4)7);
		}
	}

	internal ChartLineStyle GetTextFrame()
	{
		EnsureLineStyle();
		return lineStyle;
	}

	[SpecialName]
	public sealed override CellBorder CreateCellFormat()
	{
		EnsureLineStyle();
		return lineStyle;
	}

	/// <summary>
	/// Defaults are applied only at creation; if owner is still null then, RefreshFormat returns
	/// early and later calls here find lineStyle set and do not retry.
	/// </summary>
	private void EnsureLineStyle()
	{
		if (lineStyle == null)
		{
			lineStyle = new ChartLineStyle(chartArea, (RenderContext2)9);
			RefreshFormat();
		}
	}

	internal MarkerSymbol GetFillFormat()
	{
		EnsureMarkerSymbol();
		return markerSymbol;
	}

	[SpecialName]
	public sealed override IStreamSession CreateStyleSheet()
	{
		EnsureMarkerSymbol();
		return markerSymbol;
	}

	private void EnsureMarkerSymbol()
	{
		if (markerSymbol == null)
		{
			markerSymbol = new MarkerSymbol(chartArea, this);
			RefreshFill();
		}
	}

	/// <summary>
	/// Adopts the owner's knc() object as the marker symbol only when it is a MarkerSymbol;
	/// otherwise the current one stays.
	/// </summary>
	internal sealed override void Refresh()
	{
		if (owner.aqjd().knc() != null && (object)owner.aqjd().knc() is MarkerSymbol)
		{
			markerSymbol = (object)owner.aqjd().knc() as MarkerSymbol;
		}
	}

	internal DataLabel2 GetLineFormat()
	{
		EnsureDataLabel();
		return dataLabel;
	}

	[SpecialName]
	public sealed override IEditorSettings CreateShapeRenderer()
	{
		EnsureDataLabel();
		return dataLabel;
	}

	private void EnsureDataLabel()
	{
		if (dataLabel == null)
		{
			dataLabel = new DataLabel2(chartArea, this, (CellKind4)12);
		}
	}

	/// <summary>
	/// True only when the secondary unit is (DataType)2 and the default value's text equals the
	/// pooled string; a null default value gives false.
	/// </summary>
	internal bool IsPlaceholder()
	{
		if (GetSecondaryUnit() != (DataType)2)
		{
			return false;
		}
		if (GetDefaultValue() == null || GetDefaultValue().ToString() != StringPool.Lookup(-187720498))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Uses addr when the owner's knk() is true, else addp. Negative opacity always counts;
	/// otherwise, with nonzero aaxk, opacity below aaxi counts too, so 0.5 against 1.0 is out of
	/// view.
	/// </summary>
	internal bool IsOutOfView()
	{
		AxisSettings axis = ((!GetOwner().aqjd().knk()) ? chartArea.addp() : chartArea.addr());
		if (GetOpacity() < 0.0)
		{
			return true;
		}
		if ((int)axis.aaxk() != 0 && GetOpacity() < axis.aaxi())
		{
			return true;
		}
		return false;
	}

	internal int IndexInOwner()
	{
		return GetOwner().aqjf().IndexOf(this);
	}

	internal RectangleF GetBounds()
	{
		return bounds;
	}

	internal void SetBounds(RectangleF value)
	{
		bounds = value;
	}

	internal float GetPosX()
	{
		return posX;
	}

	internal void SetPosX(float value)
	{
		posX = value;
	}

	internal float GetPosY()
	{
		return posY;
	}

	internal void SetPosY(float value)
	{
		posY = value;
	}

	internal float GetRotation()
	{
		return rotation;
	}

	internal void SetRotation(float value)
	{
		rotation = value;
	}

	/// <summary>
	/// The Get list accessors allocate on first use; the Base variants return the field as it is,
	/// possibly null, without allocating.
	/// </summary>
	internal IList GetLinks()
	{
		if (links == null)
		{
			links = new ArrayList();
		}
		return links;
	}

	internal IList GetLinksBase()
	{
		return links;
	}

	internal IList GetAnchors()
	{
		if (anchors == null)
		{
			anchors = new ArrayList();
		}
		return anchors;
	}

	internal IList GetAnchorsBase()
	{
		return anchors;
	}

	internal ArrayList GetMarkers()
	{
		if (markers == null)
		{
			markers = new ArrayList();
		}
		return markers;
	}

	internal IList GetMarkersBase()
	{
		return markers;
	}

	/// <summary>
	/// Goes through the getters, so any missing frame, line style or data label is created before
	/// it is reset.
	/// </summary>
	internal void ResetComponents()
	{
		GetFrame().bcgm();
		GetTextFrame().aede();
		GetLineFormat().atou();
	}

	public sealed override void Dispose()
	{
		DisposeCore(true);
		base.Dispose();
	}

	/// <summary>
	/// The disposed flag makes repeat calls skip component disposal, while Dispose still calls
	/// base.Dispose each time.
	/// </summary>
	protected void DisposeCore(bool disposing)
	{
		if (!disposed)
		{
			if (disposing)
			{
				if (dataLabel != null)
				{
					dataLabel.Dispose();
				}
				if (brushSet != null)
				{
					brushSet.Dispose();
				}
			}
			disposed = true;
		}
	}
}
