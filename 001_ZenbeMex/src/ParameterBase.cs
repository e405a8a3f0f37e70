/// <summary>
/// Abstract metrics source; subclasses supply a keyed measurement from two integers, plus a value,
/// a unit and a label.
/// </summary>
internal abstract class ParameterBase : IMetricsSource
{
	public abstract double Measure(string key, int num, int den);
	
	public abstract double GetValue();
	
	public abstract double GetUnit();
	
	public abstract string GetLabel();
	
	protected ParameterBase()
	{
	}
}
