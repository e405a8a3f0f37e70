/*
 * Event arguments holding a name, a list of doubles, a threshold and a CallStatus target. Each
 * value has a plain getter and setter with no checks.
 */
using System.Collections.Generic;
internal sealed class PropertyChangeArgs : System.EventArgs
{
    private string name;
    /// <summary>
    /// The list is kept and returned by reference, so changes made through it after SetValues are
    /// visible to every holder.
    /// </summary>
    private List<double> values;
    private double threshold;
    private CallStatus target;
    public string GetName()
    {
        return name;
    }
    public void SetName(string value)
    {
        name = value;
    }
    public List<double> GetValues()
    {
        return values;
    }
    public void SetValues(List<double> value)
    {
        values = value;
    }
    public double GetThreshold()
    {
        return threshold;
    }
    public void SetThreshold(double value)
    {
        threshold = value;
    }
    public CallStatus GetTarget()
    {
        return target;
    }
    public void SetTarget(CallStatus value)
    {
        target = value;
    }
}
