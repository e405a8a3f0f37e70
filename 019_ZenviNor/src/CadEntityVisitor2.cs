/*
 * Provides a do-nothing base implementation of the ICadEntityVisitor contract, with one empty
 * virtual handler for each CAD object, table, entity and dictionary type. A concrete visitor
 * overrides only the handlers for the types it processes and inherits silent no-ops for the rest.
 * C# overload resolution picks the handler from the argument's compile-time type, so an object
 * held as CadObjectBase reaches Visit(CadObjectBase) and not a more specific handler. A static
 * helper at the end chooses between an already-supplied byte array and the binary payload of a
 * code value.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.DimAssoc;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// The class is abstract, so it cannot be instantiated. Every body is empty, so a subclass that
/// overrides nothing visits any object without side effects.
/// </summary>
internal abstract class CadEntityVisitor2 : ICadEntityVisitor
{
    /// <summary>
    /// The fully qualified parameter type binds this overload to
    /// ZenviNor.FileFormats.Cad.CadObjects.CadThumbnailImage, regardless of any same-named type
    /// reachable through the other using directives.
    /// </summary>
    public virtual void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadThumbnailImage cadThumbnailImage)
    {
    }

    public virtual void Visit(SortEntsTableObject2 sortEntsTable)
    {
    }

    /// <summary>
    /// Visit2 has a different name from Visit, so overriding Visit(CadObjectBase) does not change
    /// what callers of Visit2(CadObjectBase) get. The two can behave differently for the same
    /// argument.
    /// </summary>
    public virtual void Visit2(CadObjectBase cadObject)
    {
    }

    /// <summary>
    /// This is the fallback for arguments typed as CadObjectBase. Its empty body means such objects
    /// are skipped unless a subclass overrides it.
    /// </summary>
    public virtual void Visit(CadObjectBase cadObject)
    {
    }

    /// <summary>
    /// The isEntity flag exists only for overrides to inspect. This base handler ignores it and
    /// does nothing for either value.
    /// </summary>
    public virtual void Visit(CadBlockEntity cadBlockEntity, bool isEntity)
    {
    }

    /// <summary>
    /// Visit2(CadBlockTableObject) and Visit(CadBlockTableObject) further down are independent
    /// overrides for the same argument type.
    /// </summary>
    public virtual void Visit2(CadBlockTableObject blockTableObject)
    {
    }

    public virtual void Visit(CadAttDef cadAttDef)
    {
    }

    public virtual void Visit(CadAttrib cadAttrib)
    {
    }

    public virtual void Visit(CadViewport cadViewport)
    {
    }

    public virtual void Visit(CadDictionary fieldEntity)
    {
    }

    public virtual void Visit(CadDimensionStyleTable dimStyleTable)
    {
    }

    public virtual void Visit(CadLineTypeTableObject lineTypeObject)
    {
    }

    public virtual void Visit(CadMLeader mLeader)
    {
    }

    public virtual void Visit(CadMLeaderContextData cadMLeaderContextData)
    {
    }

    public virtual void Visit(CadMText mTextEntity)
    {
    }

    public virtual void Visit(CadText textEntity)
    {
    }

    public virtual void Visit(CadInsertObject cadBlockReferenceEntity)
    {
    }

    public virtual void Visit(CadSolid solidEntity)
    {
    }

    public virtual void Visit(CadTableEntity tableEntity)
    {
    }

    public virtual void Visit(CadVportTableObject vPortTableObject)
    {
    }

    public virtual void Visit(CadViewTableObject cadViewTableObject)
    {
    }

    public virtual void Visit(CadBlockTableObject cadBlockTableObject)
    {
    }

    public virtual void Visit(CadUcsTableObject cadUcsTableObject)
    {
    }

    public virtual void Visit(CadClassEntity cadClassEntity)
    {
    }

    public virtual void Visit(CadAcidBlockReferenceEntity cadAcidBlockReferenceEntity)
    {
    }

    public virtual void Visit(CadLeader cadLeader)
    {
    }

    public virtual void Visit(CadUnderlay cadUnderlay)
    {
    }

    public virtual void Visit(CadArc cadArc)
    {
    }

    public virtual void Visit(CadCircle cadCircle)
    {
    }

    public virtual void Visit(CadHatch cadHatch)
    {
    }

    public virtual void Visit(CadSpline cadSpline)
    {
    }

    /// <summary>
    /// An argument whose static type is exactly CadLwPolyline binds to the next overload instead.
    /// This overload receives arguments typed as CadPolylineBase.
    /// </summary>
    public virtual void Visit(CadPolylineBase cadPolyline)
    {
    }

    public virtual void Visit(CadLwPolyline cadLwPolyline)
    {
    }

    public virtual void Visit(CadPlaneSurface cadPlaneSurface)
    {
    }

    public virtual void Visit(CadSweptSurface cadSweptSurface)
    {
    }

    public virtual void Visit(CadRevolvedSurface cadRevolvedSurface)
    {
    }

    public virtual void Visit(CadRegion cadRegion)
    {
    }

    public virtual void Visit(CadAcdsRecord CadRecords)
    {
    }

    public virtual void Visit(Cad3DSolid cad3dSolid)
    {
    }

    public virtual void Visit(CadAcadProxyEntity cadAcadProxyEntity)
    {
    }

    public virtual void Visit(CadHelix cadHelix)
    {
    }

    public virtual void Visit(CadSpatialFilter cadSpatialFilter)
    {
    }

    public virtual void Visit(CadSpatialIndex cadSpatialIndex)
    {
    }

    public virtual void Visit(CadMesh cadMesh)
    {
    }

    public virtual void Visit(CadMultiLine cadMultiLine)
    {
    }

    public virtual void Visit(CadMLineStyleObject cadMLineStyleObject)
    {
    }

    public virtual void Visit(CadOle2Frame cadOle2Frame)
    {
    }

    public virtual void Visit(CadRasterImage cadRasterImage)
    {
    }

    public virtual void Visit(CadWipeoutBase cadWipeoutBase)
    {
    }

    public virtual void Visit(CadAcadEvaluationGraph cadAcadEvaluationGraph)
    {
    }

    public virtual void Visit(CadProxyObject cadProxyObject)
    {
    }

    public virtual void Visit(DetailViewStyle detailViewStyle)
    {
    }

    public virtual void Visit(CadDictionaryWithDefault cadDictionaryWithDefault)
    {
    }

    public virtual void Visit(CadDimAssoc cadDimAssoc)
    {
    }

    public virtual void Visit(CadFieldList cadFieldList)
    {
    }

    public virtual void Visit(CadField cadField)
    {
    }

    public virtual void Visit(CadMaterial cadMaterial)
    {
    }

    public virtual void Visit(CadAcDbPersSubentManager cadAcDbPersSubentManager)
    {
    }

    public virtual void Visit(CadPlaceholderObject cadPlaceholderObject)
    {
    }

    public virtual void Visit(RapidRtRenderSettings rapidRtRenderSettings)
    {
    }

    public virtual void Visit(CadScale cadScaleObject)
    {
    }

    public virtual void Visit(CadSectionViewStyle cadSectionViewStyle)
    {
    }

    public virtual void Visit(CadSkyLightBackGround cadSkyLightBackGround)
    {
    }

    public virtual void Visit(CadTableStyle tableStyle)
    {
    }

    public virtual void Visit(CadVisualStyle cadVisualStyle)
    {
    }

    public virtual void Visit(CadXRecord cadXRecord)
    {
    }

    public virtual void Visit(CadAcdsData cadRecord)
    {
    }

    public virtual void Visit(CadExtrudedSurface cadExtrudedSurface)
    {
    }

    public virtual void Visit(CadAcshHistoryClass cadAcshHistoryClass)
    {
    }

    public virtual void Visit(CadLoftedSurface cadLoftedSurface)
    {
    }

    public virtual void Visit(CadAcshPyramidClass cadAcshPyramidClass)
    {
    }

    public virtual void Visit(CadVbaProject cadVbaProject)
    {
    }

    public virtual void Visit(CadTableContent cadTableContent)
    {
    }

    public virtual void Visit(CadGroup cadGroup)
    {
    }

    public virtual void Visit(CadAcDbAssocVariable cadAcDbAssocVariable)
    {
    }

    public virtual void Visit(CadAcDbAssocNetwork cadAcDbAssocNetwork)
    {
    }

    public virtual void Visit(CadAcDbMTextObjectContextData cadAcDbMTextObjectContextData)
    {
    }

    public virtual void Visit(CadAcDbMLeaderObjectContextData cadAcDbMLeaderObjectContextData)
    {
    }

    public virtual void Visit(CadAcDbHatchScaleContextData cadAcDbHatchScaleContextData)
    {
    }

    #region Utility

    /// <summary>
    /// Returns data unchanged when it holds at least one byte. For null or a zero-length array it
    /// falls back to codeValue.GetBinaryData(), so codeValue must be non-null in that case. For
    /// example, a 3-byte array is returned as the same reference, while an empty array yields the
    /// code value's bytes.
    /// </summary>
    public static byte[] ExtractBinaryData(byte[] data, CadCodeValue codeValue)
    {
        // The null test comes first, so data.Length is never read on a null reference.
        if (data == null || data.Length == 0) return codeValue.GetBinaryData();
        return data;
    }

    #endregion
}
