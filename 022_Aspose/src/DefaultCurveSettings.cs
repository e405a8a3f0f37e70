/*
 * Sets up curve defaults. The dictionary constructor hands stored values to the base class, while
 * the parameterless one supplies three colour values of 1.0 and two locations of 0.0.
 */
using System.Collections.Generic;

internal sealed partial class DefaultCurveSettings : OptionsContainer
{
    public DefaultCurveSettings(Dictionary<string, object> values)
        : base(values)
    {
    }

    /// <summary>
    /// Default Constructor
    /// </summary>
    public DefaultCurveSettings()
    {
        List<double> colors = new List<double>();
        colors.Add(1.0);
        colors.Add(1.0);
        colors.Add(1.0);
        qnh(colors);
        
        List<double> locations = new List<double>();
        locations.Add(0.0);
        locations.Add(0.0);
        qni(locations);
    }
}
