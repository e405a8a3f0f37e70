/*
 * Builds ValueNodeFactory errors, each with its own ErrorKind. FromEntry uses ErrorKind.d and also
 * passes the position and the ArchiveEntry to d. Create uses ErrorKind.c, and CreateAlternate uses
 * ErrorKind.t. Only the parameterless constructor can be called from outside the class.
 */
using Aspose.Drawing.Metafiles;
using Aspose.Drawing.Internal.Emf.MetaDotNet;
using Aspose.Drawing.Internal.Emf.MetaObjects;






namespace Aspose.Drawing.Internal.Msf;
internal sealed class ValueNodeFactory : ErrorBase
{
    internal ValueNodeFactory()
    {
    }
    private ValueNodeFactory(string message, ErrorKind kind) : base(message, kind)
    {
    }
    internal static ValueNodeFactory FromEntry(string message, ArchiveEntry entry, int position)
    {
        ValueNodeFactory h = new ValueNodeFactory(message, ErrorKind.d);
        h.d(position);
        h.d(entry);
        return h;
    }
    internal static ValueNodeFactory Create(string message)
    {
        return new ValueNodeFactory(message, ErrorKind.c);
    }
    internal static ValueNodeFactory CreateAlternate(string message)
    {
        return new ValueNodeFactory(message, ErrorKind.t);
    }
}
