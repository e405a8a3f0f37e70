/*
 * Implements the entity-finder interface by passing each FindEntity call, with its document and
 * name unchanged, to the resource table given to the constructor. It adds no lookup logic of its
 * own.
 */
using ZenviNor;
using ZenviNor.Sources;
using ZenviNor.CacheHelpers;
using ZenviNor.Common;
using ZenviNor.ExceptionHelpers;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Bmp.BitWiseStructure.InfoHeader;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Misc;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Variables;
using ZenviNor.FileFormats.Cad.CadObjects.Interfaces;
using ZenviNor.FileFormats.Cad.CadTables;
internal sealed class CachedResolver : IEntityFinder
{
    private IResourceTable resourceTable;
    /// <summary>
    /// The table is not checked, so a null table is stored and only fails, with a
    /// NullReferenceException, on the first FindEntity call.
    /// </summary>
    public CachedResolver(IResourceTable table)
    {
        resourceTable = table;
    }
    public IStringList FindEntity(IDrawingDocument document, string name)
    {
        return resourceTable.FindEntity(document, name);
    }
}
