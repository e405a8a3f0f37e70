/*
 * Writes every entry from context.l().d3() through the context's writer. The entries are nested
 * inside one outer s call, and each entry has its own inner s call. Each entry gets a looked-up
 * index, its e() value, four integers read from keys 1592 to 1595, and its visible borders.
 */
using ZenbeMex;

namespace com.aspose.words;

internal static class BorderedEntryWriter
{
	internal static void Write(SCi context)
	{
		vUZ entries = context.l().d3();
		// With no entries, nothing reaches the writer, not even the outer calls.
		if (entries.e() == 0)
		{
			return;
		}
		ZCQ writer = context.q();
		writer.e();
		writer.s(YFP.O(-746147440));
		for (int i = 0; i < entries.e(); i++)
		{
			dUZ entry = entries.u(i);
			writer.s(YFP.O(-746112453));
			// The t lookup result is shifted by one, so 0 is written as 1.
			writer.f(YFP.O(-746105173), entries.t(entry.g()) + 1);
			writer.f(YFP.O(-746105165), entry.e());
			writer.f(YFP.O(-746049418), (int)((Hw)entry.N()).B(1592));
			writer.f(YFP.O(-746049532), (int)((Hw)entry.N()).B(1593));
			writer.f(YFP.O(-746105479), (int)((Hw)entry.N()).B(1594));
			writer.f(YFP.O(-746105515), (int)((Hw)entry.N()).B(1595));
			WriteBorder(context, YFP.O(-746104888), entry.N().gK());
			WriteBorder(context, YFP.O(-746104836), entry.N().eK());
			WriteBorder(context, YFP.O(-746104937), entry.N().NK());
			WriteBorder(context, YFP.O(-746104869), entry.N().YK());
			// Pairs with this entry's s call, while the calls after the loop pair with the s
			// before it.
			writer.I();
			writer.g();
		}
		writer.I();
		writer.g();
	}

	private static void WriteBorder(SCi context, string name, ZenbeMex.Border border)
	{
		// Invisible borders write neither their name nor any data.
		if (border.IsVisible)
		{
			context.q().y(name);
			GCQ.d(context, border);
		}
	}
}
