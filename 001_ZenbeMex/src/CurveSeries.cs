/*
 * Builds chart data points for a curve series from the base class's value list (fapn) and a
 * parallel list of label records. The series' magnitude, title and has-label flag all come from
 * the entry at index 0.
 */
using System.Collections.Generic;

internal sealed class CurveSeries : ChartSeriesBase2 {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.IList<LabelRecord> labels;
    internal CurveSeries(int index, System.Collections.Generic.IList<LabelRecord> labels) : base(index, SeriesKind.Curve) {
        this.labels = labels;
    }
    /// <summary>
    /// Returns an EmptyDataPoint when the index is outside 0..aamp()-1 or its stored value is null.
    /// Otherwise it returns a ValueDataPoint with the value as a double and the label at the same
    /// index.
    /// </summary>
    internal override DataPoint CreateDataPoint(int index) {
        if (index < 0 || index >= this.aamp() || this.fapn()[index] == null) {
            return new EmptyDataPoint(this.aamm(), this.Magnitude());
        }
        return new ValueDataPoint(this.aamm(), (double)this.fapn()[index], this.GetLabel(index));
    }

    internal void SetLabels(System.Collections.Generic.List<LabelRecord> labels) {
        this.labels = labels;
    }

    internal string GetLabel(int index) {
        // Labels may be fewer than values or absent; in either case the point gets a null label.
        if (this.labels != null && this.labels.Count > index) {
            return this.labels[index].byhp();
        }
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string Title() {
        // The title formats the first value with a factor of 1 and the first label.
        return ValueDataPoint.cxmc(this.Magnitude(), 1D, this.GetLabel(0));
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override double Magnitude() {
        // A null first value gives a magnitude of 0 rather than failing the double cast.
        return this.fapn()[0] != null ? (double)this.fapn()[0] : 0D;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool HasLabel() {
        return LabelChecker.euci(this.GetLabel(0));
    }
}
