/*
 * Tracks the graphics objects of a metafile being played. Keys with the sign bit set (int.MinValue
 * plus 0 to 19, skipping 9) resolve to a fixed stock table, and other keys resolve to objects
 * added by SetObject. SelectObject picks, by key or by the object's runtime type, which entry is
 * the current pen, brush, font, palette or region, and the getters read those entries back.
 * SaveState and RestoreState push and pop the pen, brush, font and palette selection as a stack,
 * so calls must pair up.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class EmfObjectTable
{
	private readonly Stack<int> stateStack = new Stack<int>();

	private readonly Dictionary<int, MetaObject> stockObjects;

	private readonly Dictionary<int, MetaObject> objects;

	private int currentPenIndex;

	private int currentBrushIndex;

	private int currentFontIndex;

	private int currentPaletteIndex;

	private int currentRegionIndex;

	public EmfObjectTable()
	{
		stockObjects = CreateStockObjects();
		objects = new Dictionary<int, MetaObject>();
		ResetSelection();
	}

	public EmfBasePen GetCurrentPen()
	{
		MetaObject metaObject = GetObject(currentPenIndex);
		if (metaObject is EmfBasePen)
		{
			return (EmfBasePen)metaObject;
		}
		return null;
	}

	public MetaObject GetCurrentBrush()
	{
		return GetObject(currentBrushIndex);
	}

	public EmfLogFont GetCurrentFont()
	{
		// The cast throws if the current font key holds a non-font object; a null entry returns
		// null.
		return (EmfLogFont)GetObject(currentFontIndex);
	}

	public EmfLogPalette GetCurrentPalette()
	{
		return (EmfLogPalette)GetObject(currentPaletteIndex);
	}

	public MetaObject GetObject(int a)
	{
		// Stock keys are checked first, so an object stored by SetObject under a stock key is
		// never returned; null stock entries return null.
		if (stockObjects.ContainsKey(a))
		{
			return stockObjects[a];
		}
		if (objects.ContainsKey(a))
		{
			return objects[a];
		}
		return null;
	}

	public void SelectObject(int a)
	{
		switch (a)
		{
		// int.MinValue+5 maps to a null stock entry, so selecting it leaves GetCurrentBrush
		// returning null.
		case -2147483643:
			currentBrushIndex = a;
			break;
		// Selecting int.MinValue+18 first copies the colour of the brush being replaced into that
		// stock brush, using GetWhiteArgb's value if the brush is not an EmfLogBrushEx. If there
		// is no current brush, the stored colour is kept.
		case -2147483630:
		{
			MetaObject metaObject = GetObject(currentBrushIndex);
			if (metaObject != null)
			{
				int argb32ColorRef = ColorUtils.GetWhiteArgb();
				if (metaObject is EmfLogBrushEx emfLogBrushEx)
				{
					argb32ColorRef = emfLogBrushEx.Argb32ColorRef;
				}
				((EmfLogBrushEx)stockObjects[-2147483630]).Argb32ColorRef = argb32ColorRef;
			}
			currentBrushIndex = a;
			break;
		}
		// int.MinValue+19 does the same for pens, copying the current pen's colour into its stock
		// pen before selecting it.
		case -2147483629:
		{
			EmfBasePen emfBasePen = (EmfBasePen)GetObject(currentPenIndex);
			if (emfBasePen != null)
			{
				((EmfLogPen)stockObjects[-2147483629]).Argb32ColorRef = emfBasePen.Argb32ColorRef;
			}
			currentPenIndex = a;
			break;
		}
		// int.MinValue+8 is also a null stock entry, so selecting it leaves no current pen object.
		case -2147483640:
			currentPenIndex = a;
			break;
		// Other keys are routed by runtime type, and a DeviceIndependentBitmapRecord counts as a
		// brush; a missing key or an unmatched type changes no selection.
		default:
		{
			MetaObject metaObject = GetObject(a);
			if (metaObject is EmfBasePen)
			{
				currentPenIndex = a;
			}
			else if (metaObject is EmfLogBrushEx || metaObject is DeviceIndependentBitmapRecord)
			{
				currentBrushIndex = a;
			}
			else if (metaObject is EmfLogFont)
			{
				currentFontIndex = a;
			}
			else if (metaObject is EmfLogPalette)
			{
				currentPaletteIndex = a;
			}
			else if (metaObject is WmfRegion)
			{
				currentRegionIndex = a;
			}
			break;
		}
		}
	}

	public void SetObject(int a, MetaObject b)
	{
		// Overwrites any object already stored under the key.
		objects[a] = b;
	}

	public void DeleteObject(int a)
	{
		// Any key with the sign bit set is ignored, so stock objects are never removed.
		if ((a & int.MinValue) != int.MinValue)
		{
			objects.Remove(a);
		}
	}

	public void SaveState()
	{
		// The region index is not saved; RestoreState pops in exactly the reverse order.
		stateStack.Push(currentPenIndex);
		stateStack.Push(currentBrushIndex);
		stateStack.Push(currentFontIndex);
		stateStack.Push(currentPaletteIndex);
	}

	public void RestoreState()
	{
		// Popping throws InvalidOperationException once restores outnumber saves.
		currentPaletteIndex = stateStack.Pop();
		currentFontIndex = stateStack.Pop();
		currentBrushIndex = stateStack.Pop();
		currentPenIndex = stateStack.Pop();
	}

	private static Dictionary<int, MetaObject> CreateStockObjects()
	{
		Dictionary<int, MetaObject> dictionary = new Dictionary<int, MetaObject>();
		dictionary.Add(int.MinValue, new EmfLogBrushEx
		{
			BrushStyle = WmfBrushStyle.Solid, 
			Argb32ColorRef = -1
		});
		dictionary.Add(-2147483647, new EmfLogBrushEx
		{
			BrushStyle = WmfBrushStyle.Solid, 
			Argb32ColorRef = -4144960
		});
		dictionary.Add(-2147483646, new EmfLogBrushEx
		{
			BrushStyle = WmfBrushStyle.Solid, 
			Argb32ColorRef = -8355712
		});
		dictionary.Add(-2147483645, new EmfLogBrushEx
		{
			BrushStyle = WmfBrushStyle.Solid, 
			Argb32ColorRef = -12566464
		});
		dictionary.Add(-2147483644, new EmfLogBrushEx
		{
			BrushStyle = WmfBrushStyle.Solid, 
			Argb32ColorRef = -16777216
		});
		// This null entry and the one for int.MinValue+8 still count as present for GetObject.
		dictionary.Add(-2147483643, null);
		dictionary.Add(-2147483642, new EmfLogPen
		{
			PenStyle = EmfPenStyle.PS_COSMETIC, 
			Width = new Point(1, 0), 
			Argb32ColorRef = ColorUtils.GetWhiteArgb()
		});
		dictionary.Add(-2147483641, new EmfLogPen
		{
			PenStyle = EmfPenStyle.PS_COSMETIC, 
			Width = new Point(1, 0), 
			Argb32ColorRef = ColorUtils.GetBlackArgb()
		});
		dictionary.Add(-2147483640, null);
		dictionary.Add(-2147483638, new EmfLogFont
		{
			CharSet = WmfCharacterSet.Oem, 
			PitchAndFamily = new WmfPitchAndFamily(WmfPitchFont.Fixed, WmfFamilyFont.Dontcare)
		});
		dictionary.Add(-2147483637, new EmfLogFont
		{
			CharSet = WmfCharacterSet.Ansi, 
			PitchAndFamily = new WmfPitchAndFamily(WmfPitchFont.Fixed, WmfFamilyFont.Dontcare)
		});
		dictionary.Add(-2147483636, new EmfLogFont
		{
			CharSet = WmfCharacterSet.Ansi, 
			PitchAndFamily = new WmfPitchAndFamily(WmfPitchFont.Variable, WmfFamilyFont.Dontcare)
		});
		// These four keys hold the same font instance as int.MinValue+12, so a change to one shows
		// through all of them.
		dictionary.Add(-2147483635, dictionary[-2147483636]);
		dictionary.Add(-2147483634, dictionary[-2147483636]);
		dictionary.Add(-2147483633, new EmfLogPalette());
		dictionary.Add(-2147483632, dictionary[-2147483636]);
		dictionary.Add(-2147483631, dictionary[-2147483636]);
		// The last two entries are built with ShallowCopy from the first brush and the first pen,
		// and SelectObject sets their colour.
		dictionary.Add(-2147483630, dictionary[int.MinValue].ShallowCopy());
		dictionary.Add(-2147483629, dictionary[-2147483642].ShallowCopy());
		return dictionary;
	}

	private void ResetSelection()
	{
		// Starting selection is pen +7, brush +0, font +13 and palette +15; the region index stays
		// 0.
		currentPenIndex = -2147483641;
		currentBrushIndex = int.MinValue;
		currentFontIndex = -2147483635;
		currentPaletteIndex = -2147483633;
	}
}
