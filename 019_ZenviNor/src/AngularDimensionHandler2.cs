/*
 * Reads and writes the fields of a two-line angular dimension on top of the shared dimension
 * handling in the base class. It stores them on the dimension object captured at construction.
 * Both methods walk the same fields in the same order, so the two overrides must change together.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class AngularDimensionHandler2 : DimensionObject {
    protected Cad2LineAngularDimension angularDimension;
    public AngularDimensionHandler2(Cad2LineAngularDimension dimension, AcDbObjectType objectType, DimensionData data) : base(dimension, objectType, data) {
        angularDimension = dimension;
    }
    public override bool HasExtendedData() {
        base.HasExtendedData();
        FillPoint(angularDimension.BlockTranslationVector);
        angularDimension.AngularArcDefinitionPoint.X = ReadDouble();
        angularDimension.AngularArcDefinitionPoint.Y = ReadDouble();
        // Z is not read from the stream; it is taken from the text elevation.
        angularDimension.AngularArcDefinitionPoint.Z = GetTextElevation();
        Read3DPointInto(angularDimension.DefinitionPoint1);
        Read3DPointInto(angularDimension.DefinitionPoint2);
        Read3DPointInto(angularDimension.RadiusDefinitionPoint);
        Read3DPointInto(angularDimension.DefinitionPoint);
        // Rebuilds the type from ezrk with the value 2 set, so an ezrk of 32 gives 34.
        angularDimension.DimensionType = (short)(ezrk | 2);
        return true;
    }
    protected override void __n95c61bfee17215a6f0db9191() {
        // 65532 clears the two lowest bits, so a type of 34 leaves 32 in ezrk.
        ezrk = angularDimension.DimensionType & 65532;
    }
    protected override bool HasExtraData(BitWriter5 writer) {
        base.HasExtraData(writer);
        FillPoint(angularDimension.BlockTranslationVector);
        reader.ccut(angularDimension.AngularArcDefinitionPoint.X);
        reader.ccut(angularDimension.AngularArcDefinitionPoint.Y);
        // Z is written out here, while reading takes it from the text elevation instead.
        reader.ccut(angularDimension.AngularArcDefinitionPoint.Z);
        reader.ccup(angularDimension.DefinitionPoint1);
        reader.ccup(angularDimension.DefinitionPoint2);
        reader.ccup(angularDimension.RadiusDefinitionPoint);
        reader.ccup(angularDimension.DefinitionPoint);
        return true;
    }
}
