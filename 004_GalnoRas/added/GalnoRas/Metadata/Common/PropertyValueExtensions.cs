namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Reads a property value as a value type; a missing value or one of another type gives the default.
    /// </summary>
    internal static class PropertyValueExtensions
    {
        internal static T ToStruct<T>(this PropertyValue value, T defaultValue) where T : struct
        {
            return value != null && value.RawValue is T ? (T)value.RawValue : defaultValue;
        }

        internal static T? ToStruct<T>(this PropertyValue value) where T : struct
        {
            return value != null && value.RawValue is T ? (T)value.RawValue : (T?)null;
        }
    }
}
