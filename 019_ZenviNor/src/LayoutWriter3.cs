/*
 * Writes a layout object after its plot settings data. It adds the AcDbLayout subclass marker,
 * then the layout's name, flags, limits, extents, UCS data and handles in a fixed tag order.
 * Two-dimensional limits use two codes each, and three-dimensional points use three.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class LayoutWriter3 : PlotSettingsWriter3
{
    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter tags)
    {
        // The plot settings data must come first, and the layout marker follows it, so this call
        // has to stay before the marker.
        base.WriteSubclassData(obj, tags);
        CadLayout cadLayout = (CadLayout)obj;
        // Group code 100 marks the start of the layout subclass, so every layout field written
        // below belongs to it.
        tags.WriteAttribute(100, "AcDbLayout");
        tags.WriteAttribute(CadEntityAttribute.Cad001, cadLayout.LayoutName);
        tags.WriteAttribute(CadEntityAttribute.Cad070, cadLayout.LayoutFlags);
        tags.WriteAttribute(CadEntityAttribute.Cad071, cadLayout.TabOrder);
        tags.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, cadLayout.MinLimits);
        tags.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, cadLayout.MaxLimits);
        tags.WriteAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, cadLayout.InsertionBasePoint);
        tags.WriteAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, CadEntityAttribute.Cad034, cadLayout.MinExtents);
        tags.WriteAttribute(CadEntityAttribute.Cad015, CadEntityAttribute.Cad025, CadEntityAttribute.Cad035, cadLayout.MaxExtents);
        tags.WriteAttribute(CadEntityAttribute.Cad146, cadLayout.Elevation, false);
        tags.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, cadLayout.UcsOrigin);
        tags.WriteAttribute(CadEntityAttribute.Cad016, CadEntityAttribute.Cad026, CadEntityAttribute.Cad036, cadLayout.UcsXAxis);
        tags.WriteAttribute(CadEntityAttribute.Cad017, CadEntityAttribute.Cad027, CadEntityAttribute.Cad037, cadLayout.UcsYAxis);
        tags.WriteAttribute(CadEntityAttribute.Cad076, cadLayout.UcsOrthographicType);
        tags.WriteAttribute(CadEntityAttribute.Cad330, cadLayout.BlockTableRecordHandle);
        // These last four handles go through WriteOptionalAttribute rather than WriteAttribute, so
        // whether they appear is left to that method.
        tags.WriteOptionalAttribute(CadEntityAttribute.Cad331, cadLayout.LastActiveViewportHandle);
        tags.WriteOptionalAttribute(CadEntityAttribute.Cad345, cadLayout.UcsTableRecordHandleWhenUcsNamed);
        tags.WriteOptionalAttribute(CadEntityAttribute.Cad346, cadLayout.UcsTableRecordHandleWhenOrthographicUcs);
        tags.WriteOptionalAttribute(CadEntityAttribute.Cad333, cadLayout.ShadePlotId);
    }
}
