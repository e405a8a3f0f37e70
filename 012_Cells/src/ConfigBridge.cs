/// <summary>
/// Gives typed access to per-cell settings kept in the TagTable of the cell's drawing context:
/// three boolean flags stored as bits 1 to 3 of entry 191, and four integer limits in entries 129
/// to 132. Every accessor fetches the store again through GetStore, so nothing is cached here.
/// ApplyToDocument pushes the stored values onto the cell's text frame properties. LoadState copies
/// auto-fit and the four insets from a StyledText back into the store, but leaves flags one and two
/// untouched.
/// </summary>
internal sealed class ConfigBridge
{
	internal ConfigBridge(CellData cell)
	{
		this.cell = cell;
	}

	internal TagTable GetStore()
	{
		return this.cell.GetDrawingContext().agae();
	}

	public bool ReadFlagOne()
	{
		return this.GetStore().GetBit(191, 1, false);
	}

	public void WriteFlagOne(bool value)
	{
		this.GetStore().SetBit(191, 1, value);
	}

	public bool ReadFlagThree()
	{
		return this.GetStore().GetBit(191, 3, false);
	}

	public void WriteFlagThree(bool value)
	{
		this.GetStore().SetBit(191, 3, value);
	}

	public bool ReadFlagTwo()
	{
		return this.GetStore().GetBit(191, 2, false);
	}

	public void WriteFlagTwo(bool value)
	{
		this.GetStore().SetBit(191, 2, value);
	}

	internal int ReadLimitA()
	{
		// Limits A and C default to 7.2 times UnitConverter3.msu and B and D to 3.6 times it;
		// adding 0.5 before the int cast rounds a non-negative product to the nearest whole
		// number.
		return this.GetStore().GetInt(129, (int)(7.2 * UnitConverter3.msu + 0.5));
	}

	internal void WriteLimitA(int value)
	{
		this.GetStore().Set(129, AccessMode.Default, value);
	}

	internal int ReadLimitC()
	{
		return this.GetStore().GetInt(131, (int)(7.2 * UnitConverter3.msu + 0.5));
	}

	internal void WriteLimitC(int value)
	{
		this.GetStore().Set(131, AccessMode.Default, value);
	}

	internal int ReadLimitB()
	{
		return this.GetStore().GetInt(130, (int)(3.6 * UnitConverter3.msu + 0.5));
	}

	internal void WriteLimitB(int value)
	{
		this.GetStore().Set(130, AccessMode.Default, value);
	}

	internal int ReadLimitD()
	{
		return this.GetStore().GetInt(132, (int)(3.6 * UnitConverter3.msu + 0.5));
	}

	internal void WriteLimitD(int value)
	{
		this.GetStore().Set(132, AccessMode.Default, value);
	}

	internal void ApplyToDocument()
	{
		// The update is skipped only when flag one is off, flag three is on and the cell has no
		// text frame yet; every other combination goes on to GetTextFrame.
		if (!this.ReadFlagOne() && this.ReadFlagThree() && this.cell.TextFrame == null)
		{
			return;
		}
		TextBodyProperties properties = this.cell.GetTextFrame().ExtraState;
		if (this.ReadFlagOne())
		{
			properties.SetResizeShape(true);
		}
		properties.SetAutoFitText(this.ReadFlagThree());
		// Insets are written only when auto-fit ends up off, so with auto-fit on the text frame
		// keeps whatever insets it already had.
		if (!properties.GetAutoFitText())
		{
			properties.SetLeftInsetEmu(this.ReadLimitA());
			properties.SetRightInsetEmu(this.ReadLimitC());
			properties.SetTopInsetEmu(this.ReadLimitB());
			properties.SetBottomInsetEmu(this.ReadLimitD());
		}
		properties.SetAllowOverflow(this.ReadFlagTwo());
	}

	internal void LoadState(StyledText text)
	{
		if (text == null)
		{
			return;
		}
		TextBodyProperties properties = text.ExtraState;
		// Flag three is written from the auto-fit state, matching the flag ApplyToDocument reads
		// auto-fit from.
		this.WriteFlagThree(properties.GetAutoFitText());
		if (!properties.GetAutoFitText())
		{
			this.WriteLimitA(properties.GetLeftInsetEmu());
			this.WriteLimitC(properties.GetRightInsetEmu());
			this.WriteLimitB(properties.GetTopInsetEmu());
			this.WriteLimitD(properties.GetBottomInsetEmu());
		}
	}

	[TrackedAttribute]
	private CellData cell;
}
