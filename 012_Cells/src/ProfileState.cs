/*
 * Exposes a cell's profile settings. Most of them live in the tag table taken from the cell data's
 * drawing context, under keys 256 to 266 and 319. Raw accessors read and write those tags
 * directly. The scaled, ratio, gain and level accessors convert between caller values and stored
 * ones using the cell data's scales and fixed-point constants. A selection is held in ActivePair
 * as a color plus a copy with alpha 0, and its color is also written to tag 263, which
 * LoadFromDevice reads back to rebuild the pair.
 */
using System;
using System.Collections;
using System.Drawing;

sealed class ProfileState
{
	[Tracked]
	private CellData cellData;

	[Tracked]
	private TagTable tags;

	internal BlockPair ActivePair;

	internal ArrayList SavedItems;

	internal string Label;

	internal string ProfilePath;

	internal CellColor[] Channels;

	/// <summary>
	/// Stored raw; HasChanges treats 100000 as the unchanged value.
	/// </summary>
	internal int Threshold = 100000;

	/// <summary>
	/// -1 means no slot; IsConfigured checks it together with Label and ProfilePath.
	/// </summary>
	internal int SlotIndex = -1;

	internal ProfileState(CellData a)
	{
		cellData = a;
		// Only the table reference taken here is used by every later tag read and write.
		tags = a.GetDrawingContext().GetTagTable();
	}

	/// <summary>
	/// Returns true at the first value that differs from its default: a selection present, raw A to
	/// D non-zero, threshold not 100000, gain not 65536, tag 265 non-zero, scale factor not 1, or
	/// either flag set. Label, ProfilePath, SlotIndex, SavedItems and Channels are not checked.
	/// </summary>
	internal bool HasChanges()
	{
		if (ActivePair != null)
		{
			return true;
		}
		if (ReadRawA() != 0.0)
		{
			return true;
		}
		if (ReadRawB() != 0.0)
		{
			return true;
		}
		if (ReadRawC() != 0.0 || ReadRawD() != 0.0)
		{
			return true;
		}
		if (Threshold != 100000)
		{
			return true;
		}
		if (GetGainRaw() != 65536)
		{
			return true;
		}
		if (tags.GetInt(265, 0) != 0)
		{
			return true;
		}
		if (GetScaleFactor() != 1.0)
		{
			return true;
		}
		if (GetFlagOne() || GetFlagTwo())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A and B use the cell data's second scale, C and D the first; e.g. raw 1.5 with scale 2 reads
	/// as 3.0, and setting 3.0 stores 1.5.
	/// </summary>
	public double GetScaledA()
	{
		return ReadRawA() * cellData.GetScales()[1];
	}

	public void SetScaledA(double a)
	{
		WriteRawA(a / cellData.GetScales()[1]);
	}

	public double GetScaledB()
	{
		return ReadRawB() * cellData.GetScales()[1];
	}

	public void SetScaledB(double a)
	{
		WriteRawB(a / cellData.GetScales()[1]);
	}

	public double GetScaledC()
	{
		return ReadRawC() * cellData.GetScales()[0];
	}

	public void SetScaledC(double a)
	{
		WriteRawC(a / cellData.GetScales()[0]);
	}

	public double GetScaledD()
	{
		return ReadRawD() * cellData.GetScales()[0];
	}

	public void SetScaledD(double a)
	{
		WriteRawD(a / cellData.GetScales()[0]);
	}

	/// <summary>
	/// Tags 256 to 259 hold floats, so a double written through WriteRaw loses precision; e.g. 0.1
	/// reads back as about 0.100000001.
	/// </summary>
	public double ReadRawA()
	{
		return tags.GetFloat((ushort)256, 0f);
	}

	public void WriteRawA(double a)
	{
		tags.SetFloat((ushort)256, (float)a);
	}

	public double ReadRawB()
	{
		return tags.GetFloat((ushort)257, 0f);
	}

	public void WriteRawB(double a)
	{
		tags.SetFloat((ushort)257, (float)a);
	}

	public double ReadRawC()
	{
		return tags.GetFloat((ushort)258, 0f);
	}

	public void WriteRawC(double a)
	{
		tags.SetFloat((ushort)258, (float)a);
	}

	public double ReadRawD()
	{
		return tags.GetFloat((ushort)259, 0f);
	}

	public void WriteRawD(double a)
	{
		tags.SetFloat((ushort)259, (float)a);
	}

	/// <summary>
	/// Stores 1 minus the ratio in fixed point and rounds to two decimals on read, so finer values
	/// set here read back rounded.
	/// </summary>
	public double GetThresholdRatio()
	{
		return Math.Round(1.0 - UnitConverter3.FixedToDouble(Threshold), 2);
	}

	public void SetThresholdRatio(double a)
	{
		Threshold = UnitConverter3.DoubleToFixed(1.0 - a);
	}

	/// <summary>
	/// Gives a fill only for a pair shaped the way SetSelection builds it: same model and value,
	/// the first color without a transparency setting and the second at alpha 0. Any other pair, or
	/// no pair, gives null.
	/// </summary>
	public Fill3 GetSelection()
	{
		if (ActivePair == null)
		{
			return null;
		}
		if (ActivePair.First != null && ActivePair.Second != null && ActivePair.First.GetModel() == ActivePair.Second.GetModel() && ActivePair.First.GetValue() == ActivePair.Second.GetValue() && !ActivePair.First.HasSetting(SettingKey.Transparency) && ActivePair.Second.GetAlphaLevel() == 0)
		{
			Fill3 background = tags.ResolveProvider().GetStyleFactory().CreateFill();
			background.PrimaryColor = ActivePair.First;
			return background;
		}
		return null;
	}

	/// <summary>
	/// A null fill or an empty primary color clears the selection. Otherwise the second color is a
	/// copy of the primary with alpha 0, matching what GetSelection checks, and the color is stored
	/// in tag 263 with AccessMode.Reference.
	/// </summary>
	public void SetSelection(Fill3 a)
	{
		if (a == null || a.PrimaryColor.IsEmpty())
		{
			ActivePair = null;
			return;
		}
		ActivePair = new BlockPair();
		ActivePair.First = a.PrimaryColor;
		CellColor color = new CellColor(true);
		color.CopyColor(a.PrimaryColor);
		ActivePair.Second = color;
		ActivePair.Second.SetAlphaLevel(0);
		tags.Set(263, AccessMode.Reference, a.ToColor());
	}

	public double GetGain()
	{
		// Maps the raw tag onto a two-piece curve. Below 65536 it is linear, num/131072*100; from
		// 65536 up it is 100 - 100/(num/32768). The result is then doubled and offset by -100.
		// E.g. raw 0 gives -100, raw 65536 gives 50 then 0, and raw 131072 gives 75 then 50.
		double num = tags.GetInt(264, 65536);
		if (num == 0.0)
		{
			num = 0.0;
		}
		num = ((!(num >= 65536.0)) ? (100.0 * (num / 131072.0)) : (100.0 - 100.0 / (num / 32768.0)));
		return num * 2.0 - 100.0;
	}

	/// <summary>
	/// Inverse of GetGain: a is moved to 0 to 100 and split at 50, and the result is truncated to
	/// int. E.g. a = 50 gives 75, then 32768*100/25 = 131072.
	/// </summary>
	public void SetGain(double a)
	{
		double num = (a + 100.0) / 2.0;
		num = ((!(num >= 50.0)) ? (131072.0 * num / 100.0) : (32768.0 * 100.0 / (100.0 - num)));
		tags.Set(264, AccessMode.Value, (int)num);
	}

	internal int GetGainRaw()
	{
		return tags.GetInt(264, 65536);
	}

	internal void SetGainRaw(int a)
	{
		tags.Set(264, AccessMode.Value, a);
	}

	/// <summary>
	/// When the user data is a ShapeCollection2 hosted by a PageSetup, the percent is halved and
	/// shifted by 50; e.g. 20 becomes 60. Otherwise it is returned unchanged.
	/// </summary>
	public double GetAdjustedLevel()
	{
		double num = GetOffsetPercent();
		if (cellData.UserData is ShapeCollection2 shapes && shapes.GetHost() is PageSetup)
		{
			return num / 2.0 + 50.0;
		}
		return num;
	}

	public void SetAdjustedLevel(double a)
	{
		double num = a;
		if (cellData.UserData is ShapeCollection2 shapes && shapes.GetHost() is PageSetup)
		{
			num = (num - 50.0) * 2.0;
		}
		SetOffsetPercent(num);
	}

	/// <summary>
	/// Tag 265 holds the percent as a fraction of 32768; e.g. 16384 reads as 50. The setter
	/// truncates, so 33.333 stores 10922.
	/// </summary>
	internal double GetOffsetPercent()
	{
		return Math.Round((double)tags.GetInt(265, 0) / 32768.0 * 100.0, 2);
	}

	internal void SetOffsetPercent(double a)
	{
		double num = a * 32768.0 / 100.0;
		tags.Set(265, AccessMode.Value, (int)num);
	}

	public double GetScaleFactor()
	{
		return tags.GetFloat(266, 1f);
	}

	public void SetScaleFactor(double a)
	{
		tags.SetFloat(266, (float)a);
	}

	/// <summary>
	/// Both flags are bits 1 and 2 of tag 319.
	/// </summary>
	public bool GetFlagOne()
	{
		return tags.GetBit(319, 1, false);
	}

	public void SetFlagOne(bool a)
	{
		tags.SetBit(319, 1, a);
	}

	public bool GetFlagTwo()
	{
		return tags.GetBit(319, 2, false);
	}

	public void SetFlagTwo(bool a)
	{
		tags.SetBit(319, 2, a);
	}

	/// <summary>
	/// Deep-copies the selection pair and the channel colors through the copy context, but shares
	/// SavedItems by reference. Channels is always allocated with length 2. Tag values, Threshold,
	/// Label, ProfilePath and SlotIndex are not copied here.
	/// </summary>
	internal void CopyFrom(ProfileState a, CopyContext b)
	{
		if (a.ActivePair != null)
		{
			ActivePair = new BlockPair();
			ActivePair.CopyFrom(a.ActivePair, b);
		}
		SavedItems = a.SavedItems;
		if (a.Channels != null)
		{
			Channels = new CellColor[2];
			for (int i = 0; i < a.Channels.Length; i++)
			{
				Channels[i] = new CellColor(a.Channels[i].IsAutomatic());
				Channels[i].CopyFrom(a.Channels[i], b);
			}
		}
	}

	/// <summary>
	/// Rebuilds ActivePair from tag 263 as two RGB colors of the stored ARGB value, the second with
	/// transparency 0; without the tag the pair is left unchanged.
	/// </summary>
	internal void LoadFromDevice()
	{
		if (tags.Contains(263))
		{
			Color typeValue = tags.GetColor(263, Color.Empty);
			ActivePair = new BlockPair();
			ActivePair.First = new CellColor(true, ColorModel.Rgb, typeValue.ToArgb());
			ActivePair.Second = new CellColor(true, ColorModel.Rgb, typeValue.ToArgb());
			ActivePair.Second.GetSettings().SetValue(SettingKey.Transparency, 0);
		}
	}

	/// <summary>
	/// True when any of Label, SlotIndex or ProfilePath is set; an empty ProfilePath counts as
	/// unset, but an empty Label does not.
	/// </summary>
	internal bool IsConfigured()
	{
		if (Label == null && SlotIndex == -1 && string.IsNullOrEmpty(ProfilePath))
		{
			return false;
		}
		return true;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	/// <summary>
	/// Checks only whether both states have a selection, not its colors. It then compares raw A to
	/// D, threshold, raw gain and tag 265; the scale factor and flags are not compared.
	/// </summary>
	public override bool Equals(object a)
	{
		if (!(a is ProfileState state))
		{
			return false;
		}
		if (ActivePair == null ^ (state.ActivePair == null))
		{
			return false;
		}
		if (ReadRawA() != state.ReadRawA() || ReadRawB() != state.ReadRawB() || ReadRawC() != state.ReadRawC() || ReadRawD() != state.ReadRawD())
		{
			return false;
		}
		if (Threshold != state.Threshold)
		{
			return false;
		}
		if (GetGainRaw() != state.GetGainRaw())
		{
			return false;
		}
		if (tags.GetInt(265, 0) != state.tags.GetInt(265, 0))
		{
			return false;
		}
		return true;
	}
}
