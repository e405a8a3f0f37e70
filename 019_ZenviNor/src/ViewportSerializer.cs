/*
 * Writes the viewport-specific fields of a CAD viewport entity after the base class's common
 * fields. WriteCommonFields casts the entity to CadViewport, delegates to the base writer, then
 * emits a fixed sequence of coded attributes: geometry and view settings, one attribute per frozen
 * layer id, status and plot settings, UCS vectors, and a trailing group of handles and lighting
 * values written through WriteOptionalAttribute. Attributes follow call order, so moving a call
 * changes where its codes appear.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ViewportSerializer : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase cadEntityBase, CadFileWriter writer)
    {
        // The cast runs before the base call, so an entity that is not a CadViewport throws
        // InvalidCastException before anything is written.
        CadViewport vectorEntity = (CadViewport) cadEntityBase;

        base.WriteCommonFields(cadEntityBase, writer);
        // Code 100 carries a string from ResourceStrings2 ahead of all viewport fields.
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923313935));
        // Vector values use one attribute code per component: three codes here for a 3D point, two
        // codes in the later 2D point calls.
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, vectorEntity.CenterPoint);
        // Width, height, lens length, clip values, view height, both angles and elevation are all
        // written with a trailing false argument.
        writer.WriteAttribute(CadEntityAttribute.Cad040, vectorEntity.Width, false);
        writer.WriteAttribute(CadEntityAttribute.Cad041, vectorEntity.Height, false);
        writer.WriteAttribute(CadEntityAttribute.Cad068, vectorEntity.Status);
        writer.WriteAttribute(CadEntityAttribute.Cad069, vectorEntity.ViewPortId);
        writer.WriteAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, vectorEntity.ViewCenterPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, vectorEntity.SnapBasePoint);
        writer.WriteAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, vectorEntity.SnapSpacing);
        writer.WriteAttribute(CadEntityAttribute.Cad015, CadEntityAttribute.Cad025, vectorEntity.GridSpacing);
        writer.WriteAttribute(CadEntityAttribute.Cad016, CadEntityAttribute.Cad026, CadEntityAttribute.Cad036, vectorEntity.ViewDirectionVector);
        writer.WriteAttribute(CadEntityAttribute.Cad017, CadEntityAttribute.Cad027, CadEntityAttribute.Cad037, vectorEntity.ViewTargetVector);
        writer.WriteAttribute(CadEntityAttribute.Cad042, vectorEntity.PerspectiveLensLength, false);
        writer.WriteAttribute(CadEntityAttribute.Cad043, vectorEntity.FrontClipZValue, false);
        writer.WriteAttribute(CadEntityAttribute.Cad044, vectorEntity.BackClipZValue, false);
        writer.WriteAttribute(CadEntityAttribute.Cad045, vectorEntity.ViewHeight, false);
        writer.WriteAttribute(CadEntityAttribute.Cad050, vectorEntity.SnapAngle, false);
        writer.WriteAttribute(CadEntityAttribute.Cad051, vectorEntity.TwistAngle, false);
        writer.WriteAttribute(CadEntityAttribute.Cad072, vectorEntity.CircleZoomPresent);
        // id only mirrors the current entry; an empty list writes no Cad331 attributes, and three
        // ids write three, in list order.
        string id = null;
        foreach (string objectId in vectorEntity.FrozenLayerObjectIdList)
        {
            id = objectId;
            writer.WriteAttribute(CadEntityAttribute.Cad331, id);
        }

        // The remaining status, plot and UCS fields follow the frozen layer entries, so those
        // entries sit between Cad072 and Cad090.
        writer.WriteAttribute(CadEntityAttribute.Cad090, vectorEntity.ViewPortStatus);
        // The clipping object id goes through WriteOptionalAttribute, as do the two table record
        // references and every field from GridFrequency to ViewPointRef4.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad340, vectorEntity.ViewportClippingObjectId);
        writer.WriteAttribute(CadEntityAttribute.Cad001, vectorEntity.PlotStyleSheetName);
        writer.WriteAttribute(CadEntityAttribute.Cad281, vectorEntity.RenderMode);
        writer.WriteAttribute(CadEntityAttribute.Cad071, vectorEntity.UcsPerViewPort);
        writer.WriteAttribute(CadEntityAttribute.Cad074, vectorEntity.DisplayUcs);
        // The UCS origin and its two axis vectors each take three codes, Cad110/120/130 through
        // Cad112/122/132.
        writer.WriteAttribute(CadEntityAttribute.Cad110, CadEntityAttribute.Cad120, CadEntityAttribute.Cad130, vectorEntity.OriginUcs);
        writer.WriteAttribute(CadEntityAttribute.Cad111, CadEntityAttribute.Cad121, CadEntityAttribute.Cad131, vectorEntity.AxisXOfUcs);
        writer.WriteAttribute(CadEntityAttribute.Cad112, CadEntityAttribute.Cad122, CadEntityAttribute.Cad132, vectorEntity.AxisYOfUcs);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad345, vectorEntity.ReferenceToTableRecord);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad346, vectorEntity.ReferenceToTableRecordOrthoGraphic);
        writer.WriteAttribute(CadEntityAttribute.Cad079, vectorEntity.Orthographic);
        writer.WriteAttribute(CadEntityAttribute.Cad146, vectorEntity.Elevation, false);
        writer.WriteAttribute(CadEntityAttribute.Cad170, vectorEntity.ShadePlotMode);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad061, vectorEntity.GridFrequency);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad332, vectorEntity.BackgroundHandle);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad333, vectorEntity.ShadeHandle);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad348, vectorEntity.VisualStyleHandle);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad292, vectorEntity.DefaultLigtingFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad282, vectorEntity.DefaultLigtingType);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad141, vectorEntity.ViewBrigtness);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad142, vectorEntity.ViewContrast);
        // The three ambient elements use codes Cad063, Cad421 and Cad431, in that order.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad063, vectorEntity.AmbientElement1);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad421, vectorEntity.AmbientElement2);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad431, vectorEntity.AmbientElement3);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad361, vectorEntity.SunHandle);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad335, vectorEntity.ViewPointRef1);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad343, vectorEntity.ViewPointRef2);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad344, vectorEntity.ViewPointRef3);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad091, vectorEntity.ViewPointRef4);
    }
}
