/*
 * Appends a year: the calendar year in full or as its last two digits, or the calendar year minus
 * a base year chosen by comparing e against fixed thresholds.
 */
using System;
using System.Text;

internal sealed class JapaneseEraYearField : DateTimeStringValue
{
	private readonly bool longYear;

	private readonly bool gregorian;

	internal JapaneseEraYearField(FormatContext a, string b, string e, bool g, bool r) : base(a, b, e)
	{
		this.longYear = g;
		this.gregorian = r;
	}

	protected override void AppendValue(RenderContext3 a, DateTime b, double e, StringBuilder g)
	{
		bool flag = this.gregorian;
		if (flag)
		{
			g.Append(this.longYear ? b.Year : (b.Year % 100));
		}
		else
		{
			// Example: e = 45000 is not below 43586, so num = 2018; for year 2023 the short form
			// appends 5 and the long form appends 05.
			int num;
			if (e < 4595.0)
			{
				num = 1867;
			}
			else
			{
				if (e < 9856.0)
				{
					num = 1911;
				}
				else
				{
					if (e < 32516.0)
					{
						num = 1925;
					}
					else
					{
						if (e < 43586.0)
						{
							num = 1988;
						}
						else
						{
							num = 2018;
						}
					}
				}
			}
			bool flag2 = this.longYear;
			if (flag2)
			{
				int num2 = b.Year - num;
				bool flag3 = num2 < 10;
				if (flag3)
				{
					g.Append('0');
				}
				g.Append(num2);
			}
			else
			{
				g.Append(b.Year - num);
			}
		}
	}
}
