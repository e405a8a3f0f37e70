// ReSharper disable once CheckNamespace

using System.Collections.Generic;

[StringValueAttribute]
internal sealed partial class ProjectionSettings : SettingsBase2
{
    private int mode;

    /// <summary>
    /// The defaults are mode 1 and the value lists [1, 0], [0, 1] and [0, 0]. Each constructor call
    /// builds new lists, so two instances start with separate list objects.
    /// </summary>
    public ProjectionSettings()
    {
        SetMode(1);
        List<double> firstValues = new List<double>();
        firstValues.Add(1);
        firstValues.Add(0);
        SetFirstValues(firstValues);
        List<double> secondValues = new List<double>();
        secondValues.Add(0);
        secondValues.Add(1);
        SetSecondValues(secondValues);
        SetThirdValues(new List<double>() { 0, 0 });
    }

    public int Mode()
    {
        return mode;
    }

    private void SetMode(int value)
    {
        mode = value;
    }
}
