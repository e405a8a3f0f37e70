/*
 * Allocates two tables, each with count rows of limit + 1 columns. The cost table is passed with
 * int.MaxValue to ArrayFiller.hkg, and the index table is left at zero.
 */
using Color = Aspose.PSD.Color;
using RdOptimizerSettings = Aspose.PSD.ImageOptions.RdOptimizerSettings;

internal sealed class RdOptimizerState
{
	#region Fields

	private readonly int count;

	private readonly int limit;

	private readonly RdOptimizerSettings settings;

	private readonly int[][] costs;

	private readonly int[][] indices;
	#endregion

	public RdOptimizerState(int count, int limit, RdOptimizerSettings settings)
	{
		this.count = count;
		this.limit = limit;
		costs = new int[count][];
		for (int i = 0; i < count; i++)
		{
			// Adding one column makes indices 0 through limit valid; a limit of 5 gives 6 entries
			// per row.
			costs[i] = new int[limit + 1];
		}

		ArrayFiller.hkg(costs, int.MaxValue);
		indices = new int[count][];
		for (int i = 0; i < count; i++)
		{
			indices[i] = new int[limit + 1];
		}

		this.settings = settings;
	}
}
