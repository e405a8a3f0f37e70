/*
 * Adds one extra layer to an EldeTix drawing and tags it with extended data for two application
 * names. TryBuildLayer registers each name in the AppId table under the layer name plus the app
 * name. It then builds a CadXdata pointing at the registered handle. Only when none of the keys
 * existed before does it append a new layer modelled on the first existing one. All new handles
 * come from the shared HandleSeedManager.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

internal sealed class LayerXdataBuilder
{
	private readonly HandleSeedManager handleManager;

	private readonly EldeTix image;

	private readonly Dictionary<string, CadCodeValue> appEntries;

	private string layerName;

	/// <summary>
	/// Seeds two xdata values keyed by resource names: group code 1000 with an empty string, and
	/// group code 1071 with a resource string.
	/// </summary>
	public LayerXdataBuilder(HandleSeedManager entityHandler, EldeTix eldeTix)
	{
		handleManager = entityHandler;
		image = eldeTix;
		SetLayerName(ResourceStrings2.GetString(-923316827));
		appEntries = new Dictionary<string, CadCodeValue>();
		appEntries.Add(ResourceStrings2.GetString(-923316816), new CadCodeValue(1000, string.Empty));
		appEntries.Add(ResourceStrings2.GetString(-923316841), new CadCodeValue(1071, ResourceStrings2.GetString(-923316896)));
	}

	public string GetLayerName()
	{
		return layerName;
	}

	private void SetLayerName(string value)
	{
		layerName = value;
	}

	/// <summary>
	/// Returns true when no layer is added, either because the drawing has no layers or because
	/// some AppId key already existed. Returns false after appending the new layer.
	/// </summary>
	public bool TryBuildLayer()
	{
		CadXdataContainer cadXdataContainer = new CadXdataContainer();
		List<CadXdata> list = new List<CadXdata>();
		bool flag = false;
		if (image.LayerTables.Count == 0)
		{
			return true;
		}
		foreach (KeyValuePair<string, CadCodeValue> item in appEntries)
		{
			// The |= keeps flag true once any single name is found already registered.
			flag |= RegisterAppId(image, item.Key);
			list.Add(CreateXdata(item.Key, item.Value));
		}
		if (!flag)
		{
			cadXdataContainer.Xdatas = list;
			CadLayerTable cadLayerTable = (CadLayerTable)image.LayerTables[0];
			CadLayerTable cadLayerTable2 = new CadLayerTable();
			cadLayerTable2.Name = GetLayerName();
			// The new layer gets a fresh handle. Its plot style, owner, line type, line weight,
			// material and plot flag are copied from layer 0.
			cadLayerTable2.ObjectHandle = handleManager.AllocateHandle();
			cadLayerTable2.PlotStyleHandle = cadLayerTable.PlotStyleHandle;
			cadLayerTable2.SoftOwner = cadLayerTable.SoftOwner;
			cadLayerTable2.LineTypeName = cadLayerTable.LineTypeName;
			cadLayerTable2.LineWeight = cadLayerTable.LineWeight;
			cadLayerTable2.MaterialHanlde = cadLayerTable.MaterialHanlde;
			cadLayerTable2.PlotFlag = cadLayerTable.PlotFlag;
			cadLayerTable2.XdataContainer = cadXdataContainer;
			image.LayerTables.Add(cadLayerTable2);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns true and leaves the table unchanged when the key layer name + app name is already
	/// present. Otherwise it adds the entry, owned by the AppId table's own handle, and returns
	/// false.
	/// </summary>
	private bool RegisterAppId(EldeTix eldeTix, string appName)
	{
		CadAppIdTableObject cadAppIdTableObject = new CadAppIdTableObject();
		cadAppIdTableObject.AppName = appName;
		cadAppIdTableObject.ObjectHandle = handleManager.AllocateHandle();
		cadAppIdTableObject.SoftOwner = eldeTix.AppIdTables.CadSymbolTableGroupCodes.ObjectHandle;
		if (eldeTix.AppIdTables.Contains(GetLayerName() + appName))
		{
			return true;
		}
		eldeTix.AppIdTables.Add(GetLayerName() + appName, cadAppIdTableObject);
		return false;
	}

	private CadXdata CreateXdata(string name, CadCodeValue valuePair)
	{
		CadXdata cadXdata = new CadXdata
		{
			Name = name
		};
		cadXdata.AppIdHandle = GetAppIdHandle(name);
		cadXdata.DataList.Add(valuePair);
		return cadXdata;
	}

	/// <summary>
	/// Reads back the entry RegisterAppId stored and parses its ObjectHandle as hexadecimal, so
	/// "1A2" becomes 418. A missing key throws NullReferenceException. The entry gets code 5 and,
	/// as its index, the handle's significant byte count.
	/// </summary>
	private HandleEntry GetAppIdHandle(string name)
	{
		if (!image.AppIdTables.ContainsKey(GetLayerName() + name))
		{
			throw new NullReferenceException();
		}
		long objectHandle = Convert.ToInt64(image.AppIdTables[GetLayerName() + name].ObjectHandle, 16);
		HandleEntry entry = new HandleEntry();
		entry.SetCode(5);
		entry.SetIndex(GetSignificantByteCount(objectHandle));
		entry.SetHandle(objectHandle);
		return entry;
	}

	/// <summary>
	/// Scans the bytes from BitConverter top down and returns the position of the highest nonzero
	/// byte plus one. On a little-endian machine, 0x1A2 gives bytes A2 01 00 and so on, so the
	/// result is 2. Zero gives 0.
	/// </summary>
	private int GetSignificantByteCount(long value)
	{
		int result = 0;
		byte[] bytes = BitConverter.GetBytes(value);
		for (int num = bytes.Length - 1; num >= 0; num--)
		{
			if (bytes[num] > 0)
			{
				result = num + 1;
				break;
			}
		}
		return result;
	}
}
