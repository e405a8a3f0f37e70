/*
 * Adds each Double or Integer cell value passed to Match into a running sum and count, which
 * GetSum and GetCount report until Reset zeroes them.
 */
using System;

internal sealed class NumericAccumulator : IMatcher {

	private double sum = 0.0;

	private int count = 0;

	private readonly FieldValue fieldBuffer = new FieldValue();

	public bool Match(Row row, int column) {
		FieldValue value = row.siz(column, fieldBuffer).aeot();
		if (value.aeol == Context2.Double) {
			sum += (double) value.aeom;
			count++;
			return true;
		}
		if (value.aeol == Context2.Integer) {
			sum += (int) value.aeom;
			count++;
			return true;
		}
		// Other kinds return false and leave both totals unchanged.
		return false;
	}

	public void Reset() {
		sum = 0.0;
		count = 0;
	}

	public double GetSum() {
		return sum;
	}

	public int GetCount() {
		return count;
	}
}
