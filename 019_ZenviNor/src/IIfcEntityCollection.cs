/*
 * Declares an enumerable collection of IIfcEntity values keyed by integer id. Entities are reached
 * through the entity map, the indexer, TryGetEntity and ContainsId, or through the generic OfType,
 * Where and FindFirst queries, whose type arguments must implement IIfcEntity.
 */
using System.Collections.Generic;
using System.Collections;

internal interface IIfcEntityCollection : IEnumerable<ZenviNor.FileFormats.Ifc.IIfcEntity>
{
    IDictionary<int, ZenviNor.FileFormats.Ifc.IIfcEntity> GetEntityMap();

    void SetEntityMap(IDictionary<int, ZenviNor.FileFormats.Ifc.IIfcEntity> entityMap);

    /// <summary>
    /// IndexerName fixes the compiled name of the indexer property as Item, which is the name other
    /// .NET languages see.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    ZenviNor.FileFormats.Ifc.IIfcEntity this[int ifcAddress] { get; }

    IIfcUnitEntity GetRegistry();

    ZenviNor.FileFormats.Ifc.IfcCollection<IIfcContainer> GetEntities();

    IList<string> GetNames();

    IDictionary<int, string> GetNameMap();

    string GetDefaultName();

    void SetDefaultName(string p0);

    /// <summary>
    /// Because p1 is an out parameter, every implementation must assign it before a normal return,
    /// even when the id is not found.
    /// </summary>
    bool TryGetEntity(int p0, out ZenviNor.FileFormats.Ifc.IIfcEntity p1);

    void AddEntity(int p0, ZenviNor.FileFormats.Ifc.IIfcEntity p1);

    void AddEntity(ZenviNor.FileFormats.Ifc.IIfcEntity p0);

    bool RemoveEntity(int p0);

    bool RemoveEntity(ZenviNor.FileFormats.Ifc.IIfcEntity p0);

    bool ContainsId(int p0);

    ZenviNor.FileFormats.Ifc.IfcCollection<TIfcEntity> OfType<TIfcEntity>() where TIfcEntity : ZenviNor.FileFormats.Ifc.IIfcEntity;

    ZenviNor.FileFormats.Ifc.IfcCollection<TIfcEntity> Where<TIfcEntity>(ZenviNor.FileFormats.Ifc.IfcPredicate<TIfcEntity> predicate) where TIfcEntity : ZenviNor.FileFormats.Ifc.IIfcEntity;

    TIfcEntity FindFirst<TIfcEntity>(ZenviNor.FileFormats.Ifc.IfcPredicate<TIfcEntity> predicate) where TIfcEntity : ZenviNor.FileFormats.Ifc.IIfcEntity;
}
