/*
 * Keeps a List<double> by reference, so callers of the getter share it and can change it.
 */
using System.Collections.Generic;

internal sealed class ListHolder : ComponentBase2
{
    private List<double> values;

    public System.Collections.Generic.List<double> GetValues() {
        return values;
    }

    public void SetValues(List<double> value) {
        values = value;
    }
}
