/*
 * Writes a run holding a character chosen by c4.d from the element and an attribute, then every
 * child, then a closing run.
 */
using ZenbeMex;

internal static class sUC
{
	internal static void d(CUC context, uUO childReader)
	{
		KUb reader = context.hUCiFv();
		Run run;
		string s = reader.s();
		string text = reader.j(YFP.O(-745827828));
		char value = c4.d(s, text);
		run = new Run(context.hUCiFd(), value.ToString(), new qCF());
		context.F3(run);
		reader.K();
		while (reader.t(s))
		{
			childReader.t(context);
		}
		// U+202C (pop directional formatting) is emitted after all children, so their runs sit
		// between the two added here.
		run = new Run(context.hUCiFd(), '\u202C'.ToString(), new qCF());
		context.F3(run);
	}
}
