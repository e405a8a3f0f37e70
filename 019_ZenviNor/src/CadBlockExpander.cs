/*
 * Walks collections of CAD entities and recursively expands INSERT and DIMENSION entities into the
 * entities of the blocks they name. Along the way it collects converted copies of the nested
 * entities, grouped under the insert or dimension that owns them. ExpandEntities drives the
 * recursion and keeps the renderer's insert stack, attribute collector and current dimension
 * balanced around each block. AddConvertedEntity converts each entity it reaches through its
 * registered handler and records the result in childEntities and axesByHandle. Both dictionaries
 * persist across calls, so results build up for the lifetime of the instance.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using CadEntityBase = ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase;

#nullable enable
internal sealed class CadBlockExpander
{
  private readonly CadRenderer renderer;
  /// <summary>
  /// Holds the converted entities for each owning insert or dimension. An inner insert's entry is
  /// moved up to its parent once that inner insert is processed itself.
  /// </summary>
  private readonly Dictionary<CadEntityBase, List<CadEntityBase>> childEntities = new Dictionary<CadEntityBase, List<CadEntityBase>>();
  /// <summary>
  /// Holds the axes from the handler, keyed by the converted entity's handle. Only the first set of
  /// axes recorded for a handle is kept.
  /// </summary>
  private readonly Dictionary<string, List<Vector3D2[]>> axesByHandle = new Dictionary<string, List<Vector3D2[]>>();

  public CadBlockExpander(CadRenderer eldeTix)
  {
    renderer = eldeTix;
  }

  private void ExpandEntities(ICollection<CadEntityBase> entities, string softOwner)
  {
    foreach (CadEntityBase entity in (IEnumerable<CadEntityBase>) entities)
    {
      if (renderer.ShouldRenderEntity(entity, softOwner))
      {
        if (entity.TypeName == CadEntityTypeName.INSERT)
        {
          CadInsertObject cadEntityBase = (CadInsertObject) entity;
          // Inserts with no name and array inserts (any positive RowCount or ColumnCount) are
          // skipped entirely, so they are not converted by a handler either.
          if (string.IsNullOrEmpty(cadEntityBase.Name) || cadEntityBase.RowCount > (short) 0 || cadEntityBase.ColumnCount > (short) 0)
            continue;
          CadBlockEntity byBlockName = this.FindBlock(cadEntityBase.Name);
          if (byBlockName != null)
          {
            // The push and pop bracket the recursion so that PeekInsert inside the block sees this
            // insert as the parent. The attribute collector is opened before the recursion and
            // closed after it for the same block.
            renderer.PushInsert(cadEntityBase);
            renderer.GetAttributeCollector().BeginBlock(byBlockName.Entities, renderer);
            this.ExpandEntities(byBlockName.Entities, byBlockName.SoftOwner);
            renderer.PopInsert();
            renderer.GetAttributeCollector().EndBlock(cadEntityBase);
          }
        }
        if (entity.TypeName == CadEntityTypeName.DIMENSION)
        {
          CadDimensionBase cadDimensionBase = (CadDimensionBase) entity;
          if (string.IsNullOrEmpty(cadDimensionBase.BlockName))
            continue;
          CadBlockEntity byBlockName = this.FindBlock(cadDimensionBase.BlockName);
          if (byBlockName != null)
          {
            // The dimension is set only while its block is expanded and cleared afterwards, so the
            // block's entities take it as their parent only when no insert is active.
            renderer.SetDimension(cadDimensionBase);
            this.ExpandEntities(byBlockName.Entities, byBlockName.SoftOwner);
            renderer.SetDimension(null);
          }
        }
        // Runs for every rendered entity, including an insert or dimension after its block has
        // been expanded. Top-level entities that are outside any insert or dimension get their
        // axes computed but are not recorded.
        ICadEntityHandler entityQuavalior = EntityHandlerRegistry.GetHandler(entity.TypeName);
        List<Vector3D2[]> secondaryAxis = entityQuavalior.GetAxes(entity, renderer);
        // The innermost active insert is the parent, with the current dimension as the fallback.
        CadEntityBase cadEntityBase1 = renderer.PeekInsert() != null ? (CadEntityBase) renderer.PeekInsert() : (CadEntityBase) null;
        if (cadEntityBase1 == null && renderer.GetDimension() != null)
          cadEntityBase1 = (CadEntityBase) renderer.GetDimension();
        if (cadEntityBase1 != null)
          this.AddConvertedEntity(entityQuavalior, entity, secondaryAxis, (CadEntityBase) cadEntityBase1);
      }
    }
  }

  private void AddConvertedEntity(
    ICadEntityHandler entityQuavalior,
    CadEntityBase cadEntity,
    List<Vector3D2[]> secondaryAxis,
    CadEntityBase parent)
  {
    CadEntityBase cadEntityBase = entityQuavalior.ConvertEntity(cadEntity, renderer);
    var bounds = renderer.GetBounds();
    if (bounds != null)
      bounds.Register(((CadObject) cadEntityBase).ObjectHandle);
    ((CadObject) cadEntityBase).SoftOwner = renderer.GetExtents().CurrentBlock.SoftOwner;
    bool flag = this.axesByHandle.ContainsKey(((CadObject) cadEntityBase).ObjectHandle);
    // A handle that has already been seen gets a resource-string suffix unless the entity is an
    // insert, so that the axes check below can record the entity under a different key.
    if (!(cadEntityBase is CadInsertObject) & flag)
      ((CadObject) cadEntityBase).ObjectHandle += ResourceStrings2.GetString(-923315047);
    if (this.childEntities.ContainsKey(parent))
      this.childEntities[parent].Add(cadEntityBase);
    else {
      List<CadEntityBase> cadEntityBaseList = new List<CadEntityBase>();
      // Example: insert A holds insert B, and B holds line L. Expanding B's block records L' under
      // B. When B itself reaches this point with parent A and A has no list yet, B's list [L']
      // moves to A and B's key is removed. B's own converted entity is not added in this branch.
      if (this.childEntities.ContainsKey(cadEntity))
      {
        cadEntityBaseList.AddRange((IEnumerable<CadEntityBase>) this.childEntities[cadEntity]);
        this.childEntities.Remove(cadEntity);
      }
      else
        cadEntityBaseList.Add(cadEntityBase);
      this.childEntities.Add(parent, cadEntityBaseList);
    }
    if (!this.axesByHandle.ContainsKey(((CadObject) cadEntityBase).ObjectHandle))
      this.axesByHandle.Add(((CadObject) cadEntityBase).ObjectHandle, secondaryAxis);
  }

  /// <summary>
  /// Measures the distance to the nearest vertex of the path, not to its edges; an empty path gives
  /// 0.
  /// </summary>
  private static double GetDistanceToPath(Vector3D2 startPoint, PointCluster closedPath)
  {
    return Vector3D2.Magnitude(startPoint - CadBlockExpander.FindNearestPoint(startPoint, closedPath));
  }

  /// <summary>
  /// Does a linear scan and keeps the first vertex with a strictly smaller distance, so ties go to
  /// the earlier vertex. For start (0,0) and points (3,4), (1,1), (-1,1), the distances are 5,
  /// 1.414 and 1.414, so it returns (1,1).
  /// </summary>
  private static Vector3D2 FindNearestPoint(Vector3D2 startPoint, PointCluster closedPath)
  {
    if (closedPath.Points.Count == 0)
      return startPoint;
    Vector3D2 nearest = closedPath.Points[0];
    double num1 = Vector3D2.Magnitude(startPoint - nearest);
    for (int index = 0; index < closedPath.Points.Count; ++index)
    {
      Vector3D2 vertice = closedPath.Points[index];
      double num2 = Vector3D2.Magnitude(startPoint - vertice);
      if (num2 < num1)
      {
        num1 = num2;
        nearest = vertice;
      }
    }
    return nearest;
  }

  /// <summary>
  /// Returns null when the renderer has no block dictionary or the name is not in it.
  /// </summary>
  private CadBlockEntity FindBlock(string blockName)
  {
    CadBlockDictionary cadBlockDictionary = this.renderer.GetEldeTix().GetBlocks();
    return cadBlockDictionary == null || !cadBlockDictionary.ContainsKey(blockName) ? (CadBlockEntity) null : cadBlockDictionary[blockName];
  }

  /// <summary>
  /// Holds a point so that the distance to a path can be taken through a one-argument method.
  /// </summary>
  private sealed class PointDistanceCalculator
  {
    public Vector3D2 Point;

    internal double GetDistance(PointCluster closedPath)
    {
      return CadBlockExpander.GetDistanceToPath(Point, closedPath);
    }
  }

  /// <summary>
  /// Matches entities whose Id equals the Id of TargetEntity.
  /// </summary>
  private sealed class EntityIdMatcher
  {
    public CadEntityBase TargetEntity;

    internal bool MatchesId(CadEntityBase entity)
    {
      return entity.Id == TargetEntity.Id;
    }
  }
}
