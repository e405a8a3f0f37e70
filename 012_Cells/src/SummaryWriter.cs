/*
 * Writes the workbook's document properties as markup, and writes nothing when
 * workbook.CancellationChecker.zne() returns true. After the opening calls and five thg
 * declarations, six text properties are written without any check. Then come up to three dates and
 * a set of optional text values, each skipped when unset.
 */
using System;
using System.Diagnostics;
using System.Globalization;

internal sealed class SummaryWriter : WriterBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never), Tracked]
	private Workbook workbook;

	[DebuggerBrowsable(DebuggerBrowsableState.Never), Tracked]
	private BuildContext context;

	internal SummaryWriter(BuildContext context)
	{
		workbook = context.bbar;
		this.context = context;
	}

	internal override void WriteProperties(MarkupWriter writer)
	{
		if (!workbook.CancellationChecker.zne())
		{
			writer.thk(false);
			writer.thj(true);
			writer.thj(StringPool.Lookup(-187851161));
			writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-188021156), null, StringPool.Lookup(-187851188));
			writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-187930421), null, StringPool.Lookup(-187705699));
			writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-188019529), null, StringPool.Lookup(-187851026));
			writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-188021209), null, StringPool.Lookup(-187851099));
			writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-187929331), null, StringPool.Lookup(-187813133));
			DocumentProperties2 properties = workbook.GetWorksheets().bcyc();
			writer.thj(StringPool.Lookup(-187813978), properties.TextSeventeen());
			writer.thj(StringPool.Lookup(-187851130), properties.TextFifteen());
			writer.thj(StringPool.Lookup(-187813961), properties.TextTwo());
			writer.thj(StringPool.Lookup(-187851119), properties.TextTen());
			writer.thj(StringPool.Lookup(-187854493), properties.TextFour());
			writer.thj(StringPool.Lookup(-187854466), properties.TextEleven());
			// A date is written only when it is later than DateTime.MinValue, so a default value
			// produces no element. This one uses a pooled format under the invariant culture, so
			// the output does not depend on the current culture. The next two go through
			// FormatHelper.FormatUtcTimestamp and carry an extra attribute from thg.
			if (properties.DateFour() > DateTime.MinValue)
			{
				writer.thk(StringPool.Lookup(-187854560), null);
				writer.thh(properties.DateFour().ToString(StringPool.Lookup(-187800757), CultureInfo.InvariantCulture));
				writer.thh();
			}
			if (properties.DateTwo() > DateTime.MinValue)
			{
				writer.thk(StringPool.Lookup(-188019101), null);
				writer.thg(StringPool.Lookup(-187854339), null, StringPool.Lookup(-187854398));
				writer.thh(FormatHelper.FormatUtcTimestamp(properties.DateTwo()));
				writer.thh();
			}
			if (properties.DateSix() > DateTime.MinValue)
			{
				writer.thk(StringPool.Lookup(-188022436), null);
				writer.thg(StringPool.Lookup(-187854339), null, StringPool.Lookup(-187854398));
				writer.thh(FormatHelper.FormatUtcTimestamp(properties.DateSix()));
				writer.thh();
			}
			// Optional text values are left out when null or empty.
			string text = properties.TextFive();
			if (!string.IsNullOrEmpty(text))
			{
				writer.thj(StringPool.Lookup(-187854574), text);
			}
			text = properties.TextSix();
			if (!string.IsNullOrEmpty(text))
			{
				writer.thj(StringPool.Lookup(-188021196), text);
			}
			text = properties.TextSeven();
			if (!string.IsNullOrEmpty(text))
			{
				writer.thj(StringPool.Lookup(-188021245), text);
			}
			// DisplayText is written only when it differs, by ordinal comparison, from a pooled
			// default string.
			if (!string.Equals(properties.DisplayText(), StringPool.Lookup(-187721598), StringComparison.Ordinal))
			{
				writer.thj(StringPool.Lookup(-187854506), properties.DisplayText());
			}
			text = properties.TextNineteen();
			if (!string.IsNullOrEmpty(text))
			{
				writer.thj(StringPool.Lookup(-188021224), text);
			}
			text = properties.TextOne();
			if (!string.IsNullOrEmpty(text))
			{
				writer.thj(StringPool.Lookup(-187814285), text);
			}
			writer.thh();
			writer.thj();
			writer.thk();
		}
	}
}
