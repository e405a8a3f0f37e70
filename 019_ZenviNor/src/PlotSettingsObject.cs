using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Represents AcDbPlotSettings object.
/// </summary>
internal class PlotSettingsObject : CadObjectRecord3
{
	/// <summary>
	/// The plot settings to write.
	/// </summary>
	protected CadPlotSettings plotSettings;

	protected bool xdictionaryMissing;

	/// <summary>
	/// Handle references written with the object.
	/// </summary>
	private List<HandleEntry> reactors;

	/// <summary>
	/// Initializes a new instance of the <see cref="PlotSettingsObject" /> class.
	/// </summary>
	/// <param name="collection">The buffer to write to.</param>
	/// <param name="objectToConvert">The plot settings to write.</param>
	/// <param name="ownerBuilderDwgObject">The owner data.</param>
	public PlotSettingsObject(BitWriter5 collection, CadPlotSettings objectToConvert, DimensionData ownerBuilderDwgObject)
		: base(AcDbObjectType.PLOTSETTINGS, ownerBuilderDwgObject)
	{
		SetBuffer(collection);
		plotSettings = objectToConvert;
		SetReactors(new List<HandleEntry>());
		// Stays true until CollectReferences finds a hard owner. Close writes this value.
		xdictionaryMissing = true;
	}

	/// <summary>
	/// Writes the plot settings.
	/// </summary>
	public override void Close()
	{
		// The write order is fixed by the record layout. CollectReferences must run before Close
		// so that the xdictionary flag and the handle list are already filled.
		WriteXData(plotSettings.XdataContainer);
		GetObjectReader().OnIndexChanged(0);
		WriteInteger(plotSettings.Numreactors);
		GetObjectReader().OnEnabledChanged(xdictionaryMissing);
		GetObjectReader().OnFlagChanged(plotSettings.StorageFlag);
		WriteString(plotSettings.PageSetupName);
		WriteString(plotSettings.PrinterOrConfigurationFileName);
		WriteSmallInt((short)plotSettings.PlotLayoutFlag);
		WriteDouble(plotSettings.LeftSideSize);
		WriteDouble(plotSettings.BottomSize);
		WriteDouble(plotSettings.RightSideSize);
		WriteDouble(plotSettings.TopSize);
		WriteDouble(plotSettings.PlotPaperSize.Width);
		WriteDouble(plotSettings.PlotPaperSize.Height);
		WriteString(plotSettings.PaperSize);
		WritePoint2D(plotSettings.PlotOrigin);
		WriteSmallInt((short)plotSettings.PlotPaperUnits);
		WriteSmallInt((short)plotSettings.PlotRotation);
		WriteSmallInt((short)plotSettings.PlotType);
		WritePoint2D(plotSettings.PlotWindowArea1);
		WritePoint2D(plotSettings.PlotWindowArea2);
		WriteExtraPlotData();
		WriteDouble(plotSettings.CustomPrintScaleNumerator);
		WriteDouble(plotSettings.CustomPrintScaleDenominator);
		WriteString(plotSettings.CurrentStyleSheet);
		WriteSmallInt((short)plotSettings.StandardScaleType);
		WriteDouble(plotSettings.StandardScaleTypeFactor);
		WritePoint2D(plotSettings.PaperImageOrigin);
		WriteAdditionalData();
		OnInitialize();
	}

	/// <summary>
	/// Gets references
	/// </summary>
	/// <param name="collection">The collection.</param>
	public override void CollectReferences(ItemCollection12 collection)
	{
		// Handles are hexadecimal strings. Blank owners are skipped, and a non-hex value makes
		// Convert throw. The order is soft owner, then reactors, then hard owner, and handles are
		// written in that order.
		string text = plotSettings.SoftOwner;
		long num;
		if (!string.IsNullOrWhiteSpace(text))
		{
			num = Convert.ToInt64(text, 16);
			HandleEntry item = new HandleEntry();
			item.SetCode(4);
			item.SetIndex(CountSignificantBytes(num));
			item.SetHandle(num);
			GetReactors().Add(item);
		}
		foreach (string text2 in plotSettings.Reactors)
		{
			num = Convert.ToInt64(text2, 16);
			HandleEntry item2 = new HandleEntry();
			item2.SetCode(4);
			item2.SetIndex(CountSignificantBytes(num));
			item2.SetHandle(num);
			GetReactors().Add(item2);
		}
		text = plotSettings.HardOwner;
		if (!string.IsNullOrWhiteSpace(text))
		{
			num = Convert.ToInt64(text, 16);
			HandleEntry item = new HandleEntry();
			// Code 3 marks the hard owner, and its presence means an xdictionary exists.
			item.SetCode(3);
			item.SetIndex(CountSignificantBytes(num));
			item.SetHandle(num);
			GetReactors().Add(item);
			xdictionaryMissing = false;
		}
	}

	/// <summary>
	/// Remove Xdata table record link on Plot Setup derived elements (just for internal usage)
	/// </summary>
	/// <param name="collection">The collection.</param>
	public override void ClearXdataNames(ItemCollection12 collection)
	{
		if (plotSettings.XdataContainer != null && plotSettings.XdataContainer.Xdatas.Count > 0)
		{
			foreach (CadXdata xdatas in plotSettings.XdataContainer.Xdatas)
			{
				xdatas.Name = null;
			}
		}
	}

	/// <summary>
	/// Gets the reference list.
	/// </summary>
	/// <returns> The reference list. </returns>
	protected List<HandleEntry> GetReactors()
	{
		return reactors;
	}

	/// <summary>
	/// Sets the reference list.
	/// </summary>
	/// <param name="val"> The value. </param>
	protected void SetReactors(List<HandleEntry> val)
	{
		reactors = val;
	}

	protected virtual void WriteExtraPlotData()
	{
	}

	protected virtual void WriteAdditionalData()
	{
	}

	/// <summary>
	/// Writes object data
	/// </summary>
	protected override void OnInitialize()
	{
		foreach (HandleEntry xref in GetReactors())
		{
			WriteHandle(xref);
		}
	}
}
