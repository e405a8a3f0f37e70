using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Defines the types of a metadata property value (see <see cref="PropertyValue.Type"/>).
    /// </summary>
    [ComVisible(false)]
    public enum MetadataPropertyType
    {
        Empty,

        String,

        Boolean,

        DateTime,

        TimeSpan,

        Integer,

        Long,

        Double,

        StringArray,

        ByteArray,

        DoubleArray,

        IntegerArray,

        LongArray,

        Metadata,

        MetadataArray,

        Guid,

        PropertyValueArray
    }
}
