/// <summary>
/// Packs several settings into one int. Bits 0–3 hold the kind, bit 4 turns the secondary cap on,
/// bit 5 is enabled, bit 6 is hidden, bits 8–10 hold the primary cap index and bits 11–13 the
/// secondary index. The starting value 1856 sets hidden and primary index 7. Passing a null
/// ErrorValue stores index 7.
/// </summary>
internal sealed class CopyOptions
{
	private int flags = 1856;

	public ArgFlags GetKind()
	{
		return (ArgFlags)(flags & 0xF);
	}

	public void SetKind(ArgFlags kind)
	{
		flags &= -16;
		flags |= (byte)(int)kind;
	}

	public bool IsEnabled()
	{
		return (flags & 0x20) != 0;
	}

	public void SetEnabled(bool enabled)
	{
		if (enabled)
		{
			flags |= 32;
		}
		else
		{
			flags &= -33;
		}
	}

	public bool IsHidden()
	{
		return (flags & 0x40) != 0;
	}

	public void SetHidden(bool hidden)
	{
		if (hidden)
		{
			flags |= 64;
		}
		else
		{
			flags &= -65;
		}
	}

	public ErrorValue GetPrimaryCap()
	{
		return ErrorValue.FromIndex((flags >> 8) & 0x7);
	}

	public void SetPrimaryCap(ErrorValue value)
	{
		if (value == null)
		{
			flags |= 1792;
			return;
		}
		flags &= -1793;
		flags |= value.Index() << 8;
	}

	public void SetSecondaryCap(bool enabled, ErrorValue value)
	{
		if (enabled)
		{
			flags |= 16;
			if (value == null)
			{
				flags |= 14336;
				return;
			}
			flags &= -14337;
			flags |= value.Index() << 11;
		}
		else
		{
			flags &= -17;
		}
	}

	public bool HasSecondaryCap()
	{
		return (flags & 0x10) != 0;
	}

	public ErrorValue GetSecondaryCap()
	{
		return ErrorValue.FromIndex((flags >> 11) & 0x7);
	}
}
