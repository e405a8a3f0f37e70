/// <summary>
/// Breaks an item's label into shaped runs. Tokenizer first splits the label into field runs, and
/// the whitespace tokenizer then splits each run's text further. Each piece is shaped with the
/// item's font and with the context's font factory and glyph shaper. It is then wrapped together
/// with its item, font, text and character class. Results come back in label order, in one list per
/// call.
/// </summary>
internal sealed class RunCollector
{
	private readonly ITextRenderContext context;

	private readonly System.Collections.Generic.List<IBorderSet> items = new System.Collections.Generic.List<IBorderSet>();

	private readonly WhitespaceRunTokenizer runTokenizer = new WhitespaceRunTokenizer();

	public RunCollector(ITextRenderContext renderContext)
	{
		context = renderContext;
	}

	public System.Collections.Generic.List<IBorderSet> Collect(INamedShapeItem item, bool flag)
	{
		// A new collector per call gives each result its own empty list, so repeated calls on the
		// same instance never share or accumulate entries.
		RunCollector collector = new RunCollector(context);
		collector.CollectRuns(item, flag);
		return collector.GetItems();
	}

	private void CollectRuns(INamedShapeItem item, bool flag)
	{
		foreach (FieldRun2 run in Tokenizer.Tokenize(item.GetLabel(), flag))
		{
			runTokenizer.Initialize(run.GetText());
			while (runTokenizer.ReadNextRun())
			{
				IBorderSet entry = CreateRun(item, runTokenizer.CurrentText(), run.IsComplexScript());
				items.Add(entry);
			}
		}
	}

	private IBorderSet CreateRun(INamedShapeItem item, string text, bool complexScript)
	{
		FontBase font = item.GetGeometry().Font;
		// For pieces of class 2, a fixed table string replaces the text before shaping. The
		// binding still records class 2 and the replaced text.
		if (runTokenizer.CurrentClass() == (CharClass)2)
		{
			text = StringTable2.Lookup(-2076895500);
		}
		ShapedRun shapedRun = RunFactory.Create(font, text, complexScript, false, context.GetFontFactory(), context.GetGlyphShaper());
		return new NamedSourceBinding(item, font, text, runTokenizer.CurrentClass(), shapedRun);
	}

	private System.Collections.Generic.List<IBorderSet> GetItems()
	{
		return items;
	}
}
