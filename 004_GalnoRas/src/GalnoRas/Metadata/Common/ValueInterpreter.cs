using System.Diagnostics;
using System.Runtime.InteropServices;
namespace GalnoRas.Metadata.Common;

[ComVisible(false)]
public abstract class ValueInterpreter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PropertyDescriptor descriptor;

    /// <summary>
    /// When overridden in a derived class, gets interpreted metadata value type.
    /// </summary>
    public abstract MetadataPropertyType InterpretedValueType { get; }

    internal virtual PropertyDescriptor GetDescriptor()
    {
        return descriptor;
    }

    internal virtual void SetDescriptor(PropertyDescriptor value)
    {
        descriptor = value;
    }

    /// <summary>
    /// Gets metadata value in raw user-friendly format.
    /// </summary>
    public PropertyValue ToInterpretedValue(PropertyValue originalValue)
    {
        // Null input, or a value reporting IsNull, returns null without calling the converter.
        // Overrides therefore never get a null value through this method.
        if (originalValue == null || originalValue.IsNull())
        {
            return null;
        }
        return ConvertToInterpretedValue(originalValue);
    }

    internal abstract PropertyValue ConvertToInterpretedValue(PropertyValue value);

    /// <summary>
    /// Gets metadata in original value suitable for saving in a metadata container.
    /// </summary>
    public PropertyValue ToSourceValue(PropertyValue interpretedValue)
    {
        // Same null rule as ToInterpretedValue, so ConvertToSourceValue only receives non-null
        // values from here.
        if (interpretedValue == null || interpretedValue.IsNull())
        {
            return null;
        }
        return ConvertToSourceValue(interpretedValue);
    }

    internal abstract PropertyValue ConvertToSourceValue(PropertyValue value);
}
