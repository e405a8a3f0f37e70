/*
 * Serializes a PivotField into a record body with type code 189: a 16-bit flag word, a 32-bit
 * Points count and, optionally, the two Bounds values as doubles. The bounds are written only when
 * they are present and accepted. For a disabled field each bound must lie between 0 and
 * LocaleConstants.brle; any other field must report HasState.
 */
using System;

internal sealed class HeaderWriter8 : RecordBase3
{
	internal HeaderWriter8(PivotField p)
	{
		typeCode = 189;
		bool flag = p.Bounds != null;
		if (flag)
		{
			if (p.IsDisabled())
			{
				for (int i = 0; i < 2; i++)
				{
					if (p.Bounds[i] < 0.0 || p.Bounds[i] > LocaleConstants.brle)
					{
						flag = false;
						break;
					}
				}
			}
			else if (!p.HasState())
			{
				flag = false;
			}
		}
		// The body holds 6 bytes of flags and count, plus 16 when bounds are written. For example,
		// a disabled composite field with valid bounds and nothing else set gets 22 bytes and
		// flags 0x4 | 0x2 | 0x100 = 0x106.
		int num = 6;
		if (flag)
		{
			num += 16;
		}
		bodyBytes = new byte[num];
		short num2 = 0;
		bool flag2 = p.IsRemovable();
		if (p.IsDisabled())
		{
			num2 = (short)(num2 | 4u);
			if (p.IsComposite())
			{
				num2 = (short)(num2 | 2u);
			}
		}
		else if (p.HasAnyFlagSet() || p.IsTopLevel() || p.HasState())
		{
			if (flag2)
			{
				num2 = (short)(num2 | 2u);
			}
		}
		if (p.HasAnyFlagSet())
		{
			num2 = (short)(num2 | 8u);
		}
		if (p.IsExpandable() || flag2)
		{
			num2 = (short)(num2 | 1u);
		}
		if (p.IsTopLevel())
		{
			num2 = (short)(num2 | 0x10u);
		}
		if (p.IsMarked())
		{
			num2 = (short)(num2 | 0x20u);
		}
		if (p.HasState() && !p.IsDisabled())
		{
			num2 = (short)(num2 | 0x40u);
		}
		if (p.IsAscending() && !p.IsDisabled() && p.ValidateSelection())
		{
			num2 = (short)(num2 | 0x80u);
		}
		if (flag)
		{
			num2 = (short)(num2 | 0x100u);
		}
		if (p.IsCached())
		{
			num2 = (short)(num2 | 0x200u);
		}
		Array.Copy(BitConverter.GetBytes(num2), 0, bodyBytes, 0, 2);
		// A null Points list leaves the count bytes at zero.
		if (p.Points != null)
		{
			Array.Copy(BitConverter.GetBytes(p.Points.Count), 0, bodyBytes, 2, 4);
		}
		if (flag)
		{
			int num3 = 6;
			for (int i = 0; i < 2; i++)
			{
				Array.Copy(BitConverter.GetBytes(p.Bounds[i]), 0, bodyBytes, num3, 8);
				num3 += 8;
			}
		}
	}
}
