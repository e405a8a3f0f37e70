/*
 * Consumer that reads a layout from the result value, filters the session printer's item list with
 * state.bjis, converts each kept item with state.bjit, and adds the results to that layout as
 * annotations. A null item list is passed on as null.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ItemListLoader : IConsumer<Pair3<PrintSession, ResultValue>>
{
	public ItemListLoader()
	{
	}

	public void Apply(Pair3<PrintSession, ResultValue> args)
	{
		LoadState state = new LoadState();
		PrintSession session = args.ered;
		state.source = args.eree;
		state.layout = state.source.dtjo();
		List<odw> source = session.GetPrinter().boae();
		List<IndexedPoint> list;
		if (source == null)
		{
			list = null;
		}
		else
		{
			list = source.Where(state.bjis).Select(state.bjit).ToList();
		}
		List<IndexedPoint> features = list;
		state.layout.AddAnnotations(features);
	}

	private sealed partial class LoadState
	{
		public ResultValue source;

		public PageLayout2 layout;
	}
}
