/*
 * Stores a NumberStyle through plain accessors; GetDefaultKind returns default(OpaqueStage) unless
 * a subclass overrides it.
 */
using ZenbeMex;
using ZenbeMex.Fields;
internal class NumberingOption
{
	private NumberStyle numberStyle;
	public virtual OpaqueStage GetDefaultKind()
	{
		return default(OpaqueStage);
	}
	public NumberStyle GetNumberStyle()
	{
		return this.numberStyle;
	}
	public void SetNumberStyle(NumberStyle value)
	{
		this.numberStyle = value;
	}
}
