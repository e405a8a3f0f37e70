/// <summary>
/// Holds an angular dimension and writes its points through two output paths. HasExtendedData and
/// HasExtraData each run the base step, write the block translation vector, then write the
/// definition point and the three corner points in the same fixed order. The overridden hook reads
/// the dimension type into the shared ezrk field, and HasExtendedData writes it back with two flag
/// bits set.
/// </summary>
internal class AngularDimensionHandler : DimensionObject {
private readonly ZenviNor.FileFormats.Cad.CadObjects.CadAngularDimension dimension;

public AngularDimensionHandler(ZenviNor.FileFormats.Cad.CadObjects.CadAngularDimension dimension, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data) : base(dimension, objectType, data) {
this.dimension = dimension;
}

protected ZenviNor.FileFormats.Cad.CadObjects.CadAngularDimension GetDimension() {
return dimension;
}

public override bool HasExtendedData() {
base.HasExtendedData();
FillPoint(dimension.BlockTranslationVector);
fflj(dimension.DefinitionPoint);
fflj(dimension.RightBottomPoint);
fflj(dimension.RightTopPoint);
fflj(dimension.LeftBottomPoint);
// Setting bits 0 and 2 with OR 5 undoes the masking in the hook below: a type of 0x25 becomes ezrk
// 0x20, and is written back as 0x25.
dimension.DimensionType = (short)(ezrk | 5);
return true;
}

protected override void __n95c61bfee17215a6f0db9191() {
// 65530 is 0xFFFA, so this clears bits 0 and 2 and everything above bit 15 before the value is
// stored.
ezrk = dimension.DimensionType & 65530;
}

protected override bool HasExtraData(BitWriter5 writer) {
base.HasExtraData(writer);
FillPoint(dimension.BlockTranslationVector);
ffkn.ccup(dimension.DefinitionPoint);
ffkn.ccup(dimension.RightBottomPoint);
ffkn.ccup(dimension.RightTopPoint);
ffkn.ccup(dimension.LeftBottomPoint);
return true;
}
}
