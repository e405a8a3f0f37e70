/// <summary>
/// Fits values by least squares as a linear combination of the given rows, keeping the coefficients
/// and the residual sum of squares. The constructor runs a ColumnReducer over the rows. If any
/// pivot falls below 1e-12, it keeps only the rows whose pivots reach that threshold, records their
/// original indices in selected and reduces again. It then multiplies the inverted Gram matrix by
/// the design matrix and dots each resulting row with values, giving one coefficient per kept row.
/// Finally it sums the squared fitted-minus-actual differences over every point.
/// </summary>
sealed class SubsetFit
{
	sealed class FitState
	{
		internal FitState(double[] values, double[][] rows)
		{
			this.values = values;
			this.rows = rows;
			this.subsetRows = new double[values.Length][];
			this.indices = new int[values.Length];
			this.fits = new SubsetFit[values.Length];
		}

		double[] values;

		readonly double[][] rows;

		readonly double[][] subsetRows;

		readonly int[] indices;

		readonly SubsetFit[] fits;

		bool done;
	}

	readonly double[] coefficients;

	readonly double residual;

	int[] selected;

	internal SubsetFit(double[] values, double[][] rows)
	{
		int i;
		double difference;
		double[] pivots;
		double[][] solution;
		int row;
		int column;
		int term;
		int point;
		ColumnReducer reducer = new ColumnReducer(rows, true);
		pivots = reducer.GetPivots();
		IntList kept;
		double sum, total;
		// selected stays null when no pivot is below the threshold, which means every row was
		// used.
		for (i = 0; i < pivots.Length; i++)
			if (pivots[i] < 1e-012)
			{
				kept = new IntList(pivots.Length - 1);
				i = 0;
				while (i < pivots.Length)
				{
					if (pivots[i] >= 1e-012)
						kept.Add(i);
					i++;
				}
				selected = new int[kept.GetCount()];
				double[][] keptRows = new double[selected.Length][];
				i = 0;
				while (i < selected.Length)
				{
					int index = kept[i];
					selected[i] = index;
					keptRows[i] = rows[index];
					i++;
				}
				rows = keptRows;
				reducer = new ColumnReducer(rows, true);
				break;
			}
		// If this product is null, coefficients stay null and residual is set to double.MaxValue.
		solution = LeastSquaresSolver.Multiply(LeastSquaresSolver.Invert(reducer.GetGramMatrix()), reducer.GetDesignMatrix());
		if (solution == null)
		{
			residual = double.MaxValue;
			return;
		}
		coefficients = new double[solution.Length];
		for (row = 0; row < solution.Length; row++)
		{
			double[] weights = solution[row];
			sum = 0;
			for (column = 0; column < weights.Length; column++)
				sum += weights[column] * values[column];
			coefficients[row] = sum;
		}
		solution = null;
		total = 0;
		// rows[term][point] indexes each kept row by data point, so every row must be at least
		// values.Length long.
		for (point = values.Length - 1; point > -1; point--)
		{
			difference = 0;
			for (term = 0; term < rows.Length; term++)
				difference += coefficients[term] * rows[term][point];
			difference -= values[point];
			total += difference * difference;
		}
		residual = total;
	}

	internal static SubsetFit Fit(double[] values, double[][] rows)
	{
		return new SubsetFit(values, rows);
	}

	internal double[] GetCoefficients()
	{
		return this.coefficients;
	}

	internal double GetResidual()
	{
		return this.residual;
	}

	internal int[] GetSelected()
	{
		return this.selected;
	}
}
