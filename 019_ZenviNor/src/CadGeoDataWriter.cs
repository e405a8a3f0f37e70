/*
 * Serializes a CadGeoData object as a fixed sequence of coded attributes, appended after the base
 * subclass data. Scalar settings, points, vectors and tag strings come first. The mesh follows: a
 * point count, then one source and one destination point per index, then a face count and three
 * point indexes per face. Each count is written before the entries it describes, so a reader can
 * tell how many repeated entries follow.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadGeoDataWriter : CadObjectWriter2
{
  protected override string __nccee5204db7a81a8c7f43a5f() => ResourceStrings2.GetString(-923312869);

  protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
  {
    // Base subclass data must come first; every attribute below is appended after it in call
    // order.
    base.WriteSubclassData(cadObject, writer);
    CadGeoData cadGeoData = (CadGeoData) cadObject;
    writer.WriteAttribute(CadEntityAttribute.Cad090, cadGeoData.ObjectVersion);
    writer.WriteAttribute(CadEntityAttribute.Cad070, cadGeoData.DesignCoordinatesType);
    writer.WriteAttribute(CadEntityAttribute.Cad330, cadGeoData.HostBlockTableRecord);
    // Design and reference points are written with three codes each, one per component; the north
    // direction vector below takes two.
    writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cadGeoData.DesignPoint);
    writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, cadGeoData.CoordinateSystemCoordinatesReferencePoint);
    writer.WriteAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, cadGeoData.NorthDirectionVector);
    writer.WriteAttribute(CadEntityAttribute.Cad040, cadGeoData.HorizontalUnitScale, false);
    writer.WriteAttribute(CadEntityAttribute.Cad041, cadGeoData.VerticalUnitScale, false);
    writer.WriteAttribute(CadEntityAttribute.Cad091, cadGeoData.HorizontalUnitsPerUnitsValueEnumeration);
    writer.WriteAttribute(CadEntityAttribute.Cad092, cadGeoData.VerticalUnitsPerUnitsValueEnumeration);
    writer.WriteAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, cadGeoData.UpDirection);
    writer.WriteAttribute(CadEntityAttribute.Cad095, cadGeoData.ScaleEstimationMethod);
    writer.WriteAttribute(CadEntityAttribute.Cad294, cadGeoData.BoolFlagSpecifying);
    writer.WriteAttribute(CadEntityAttribute.Cad141, cadGeoData.UserSpecifiedScaleFactor, false);
    writer.WriteAttribute(CadEntityAttribute.Cad142, cadGeoData.SeaLevelElevation, false);
    writer.WriteAttribute(CadEntityAttribute.Cad143, cadGeoData.CoordinateProjectionRadius, false);
    writer.WriteAttribute(CadEntityAttribute.Cad301, cadGeoData.CoordinateSystemDefinitionString);
    writer.WriteAttribute(CadEntityAttribute.Cad302, cadGeoData.GeoRSSTag);
    writer.WriteAttribute(CadEntityAttribute.Cad305, cadGeoData.ObservationFromTag);
    writer.WriteAttribute(CadEntityAttribute.Cad306, cadGeoData.ObservationToTag);
    writer.WriteAttribute(CadEntityAttribute.Cad307, cadGeoData.ObservationCoverageTag);
    writer.WriteAttribute(CadEntityAttribute.Cad093, cadGeoData.GeoMeshPointsNumber);
    // GeoMeshPointsNumber drives the loop, so SourceMeshPoints and DestinationMeshPoints must each
    // hold at least that many points. For a count of 3, six point attributes are written,
    // alternating source and destination.
    for (int index = 0; index < cadGeoData.GeoMeshPointsNumber; ++index)
    {
      writer.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, cadGeoData.SourceMeshPoints[index]);
      writer.WriteAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, cadGeoData.DestinationMeshPoints[index]);
    }
    writer.WriteOptionalAttribute(CadEntityAttribute.Cad096, new int?(cadGeoData.FacesNumber));
    // Each face writes its three point indexes in order, so FacePointIndexes1, 2 and 3 must each
    // have at least FacesNumber entries; with FacesNumber 0 nothing is written.
    for (int index = 0; index < cadGeoData.FacesNumber; ++index)
    {
      writer.WriteAttribute(CadEntityAttribute.Cad097, cadGeoData.FacePointIndexes1[index]);
      writer.WriteAttribute(CadEntityAttribute.Cad098, cadGeoData.FacePointIndexes2[index]);
      writer.WriteAttribute(CadEntityAttribute.Cad099, cadGeoData.FacePointIndexes3[index]);
    }
  }
}
