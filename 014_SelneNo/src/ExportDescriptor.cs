/// <summary>
/// Defines the <see cref="ExportDescriptor" />
/// </summary>
internal sealed partial class ExportDescriptor : ValueNodeBase
{
	/// <summary>
	/// Readonly, so the value handed out by GetDescriptor is fixed once the instance is built.
	/// </summary>
	private readonly FormatSettings descriptor;

	private readonly EnumerableValue settings;

	private readonly bool enabled;

    /// <summary>
    /// Only forwards the value to the constructor and adds no checks of its own.
    /// </summary>
    internal static ExportDescriptor Create(ValueBase value)
    {
        ValueBase source = value;
        ExportDescriptor result = new ExportDescriptor(source);
        return result;
    }

    public FormatSettings GetDescriptor()
    {
        ExportDescriptor self = this;
        FormatSettings result = self.descriptor;
        return result;
    }

    public EnumerableValue GetSettings()
    {
        ExportDescriptor self = this;
        EnumerableValue result = self.settings;
        return result;
    }

    /// <summary>
    /// Returns the flag captured at construction; the readonly field cannot change afterwards.
    /// </summary>
    public bool IsEnabled()
    {
        ExportDescriptor self = this;
        bool result = self.enabled;
        return result;
    }
}
