/*
 * Reads and registers sampling settings for the codec. ReadEntity decodes three X floats, three Y
 * floats, a flag byte and the optional values that byte selects. ProcessEntity adds the result to
 * the owner on top of the state stack before the base processing runs.
 */
using System;

internal sealed class RecordBuilder2 : CodecBase4
{
	internal long GetSecondIndex()
	{
		return 3L;
	}

	internal long GetFirstIndex()
	{
		return 3L;
	}

	internal override StyledElement CreateElement()
	{
		return new SamplingSettings();
	}

	/// <summary>
	/// Any exception while reading, such as a short header, makes this return false, and settings
	/// may be left partly filled.
	/// </summary>
	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		SamplingSettings settings;
		if (state == null)
		{
			return false;
		}
		bool result;
		if ((settings = (element as SamplingSettings)) == null)
		{
			result = false;
		}
		else if (state.GetHeader() == null)
		{
			result = false;
		}
		else
		{
			try
			{
				settings.SetXValues(state.GetHeader().ReadFloats((int)this.GetFirstIndex()));
				settings.SetYValues(state.GetHeader().ReadFloats((int)this.GetSecondIndex()));
				settings.SetFlags(state.GetHeader().ReadBytes(1)[0]);
				// Mask 3 (bits 0–1) selects scale, 12 (bits 2–3) offset X and 32 (bit 5) offset Y.
				// For example, flags 0x24 reads offset X then offset Y, in that order.
				if ((settings.GetFlags() & 3) != 0)
				{
					settings.SetScale(state.GetHeader().ReadSingle());
				}
				if ((settings.GetFlags() & 12) != 0)
				{
					settings.SetOffsetX(state.GetHeader().ReadSingle());
				}
				if ((settings.GetFlags() & 32) != 0)
				{
					settings.SetOffsetY(state.GetHeader().ReadSingle());
				}
			}
			catch (Exception)
			{
				return false;
			}
			result = true;
		}
		return result;
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		SamplingSettings settings;
		bool result;
		if (state == null)
		{
			result = false;
		}
		else if ((settings = (element as SamplingSettings)) == null)
		{
			result = false;
		}
		else
		{
			// With an empty stack the settings are not attached to any owner, but base processing
			// still runs.
			if (state.GetStack().Count > 0)
			{
				state.GetStack().Peek().GetOwner().Add(settings);
			}

			result = base.ProcessEntity(state, settings);
		}
		return result;
	}
}
