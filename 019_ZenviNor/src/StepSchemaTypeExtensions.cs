/*
 * Converts between StepSchemaTypes values and schema-name strings held in ResourceStrings2.
 * ToSchemaName picks one resource key for each value. TryParseSchemaType compares its input
 * against the same keys in the same pairing, so a new schema must be added to both methods with
 * the same key. Parsing also accepts one extra string for ConfigControlDesign.
 */
#nullable disable
#pragma warning disable
using ZenviNor.FileFormats.Stp.Reader;
using System;

#nullable disable
internal static class StepSchemaTypeExtensions
{
  /// <summary>
  /// Each enum value maps to one resource key. Any value not listed, such as an undefined integer
  /// cast to the enum, reaches the default branch and throws.
  /// </summary>
  public static string ToSchemaName(this StepSchemaTypes st)
  {
    switch (st)
    {
      case StepSchemaTypes.AssociativeDraghting:
        return ResourceStrings2.GetString(-923427035);
      case StepSchemaTypes.AutomotiveDesign:
        return ResourceStrings2.GetString(-923427016);
      case StepSchemaTypes.BuildingDeisgn:
        return ResourceStrings2.GetString(-923427056);
      case StepSchemaTypes.CastParts:
        return ResourceStrings2.GetString(-923430669);
      case StepSchemaTypes.ConfigControlDesign:
        return ResourceStrings2.GetString(-923430709);
      case StepSchemaTypes.DimensionalInspectionSchema:
        return ResourceStrings2.GetString(-923430737);
      case StepSchemaTypes.ElectronicAssemblyInterconnect:
        return ResourceStrings2.GetString(-923430773);
      case StepSchemaTypes.EngineeringProperties:
        return ResourceStrings2.GetString(-923430830);
      case StepSchemaTypes.ExplicitDraughting:
        return ResourceStrings2.GetString(-923430850);
      case StepSchemaTypes.FeatureBasedProcessPlanning:
        return ResourceStrings2.GetString(-923430892);
      case StepSchemaTypes.FunctionalDataAndSchematics:
        return ResourceStrings2.GetString(-923430401);
      case StepSchemaTypes.FurnitureCatalogAndInteriorDesign:
        return ResourceStrings2.GetString(-923430475);
      case StepSchemaTypes.IntegratedCNC:
        return ResourceStrings2.GetString(-923430548);
      case StepSchemaTypes.ManagedModelBased3DEngineering:
        return ResourceStrings2.GetString(-923430592);
      case StepSchemaTypes.PlantSpatialConfiguration:
        return ResourceStrings2.GetString(-923430598);
      case StepSchemaTypes.ProcessPlanning:
        return ResourceStrings2.GetString(-923430632);
      case StepSchemaTypes.ProductLifeCycleSupport:
        return ResourceStrings2.GetString(-923430150);
      case StepSchemaTypes.ShipArrangement:
        return ResourceStrings2.GetString(-923430228);
      case StepSchemaTypes.ShipMouldedForm:
        return ResourceStrings2.GetString(-923430258);
      case StepSchemaTypes.ShipStructures:
        return ResourceStrings2.GetString(-923430289);
      case StepSchemaTypes.StructuralAnalysisDesign:
        return ResourceStrings2.GetString(-923430334);
      case StepSchemaTypes.TechnicalDataPackaging:
        return ResourceStrings2.GetString(-923430367);
      // The message is made with string.Format from a resource template and the value that was not
      // listed. The second argument fills the exception's parameter-name slot.
      default:
        throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923430398), (object) st), ResourceStrings2.GetString(-923429906));
    }
  }

  /// <summary>
  /// Tests the input against each key in turn with the string equality operator, which is ordinal
  /// and case-sensitive, and returns at the first match. Input that differs only in letter case or
  /// surrounding spaces is not accepted.
  /// </summary>
  public static bool TryParseSchemaType(string value, out StepSchemaTypes result)
  {
    // The checks run in order, so if two resource strings were equal, the value listed first would
    // win.
    if (value == ResourceStrings2.GetString(-923427035))
    {
      result = StepSchemaTypes.AssociativeDraghting;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923427016))
    {
      result = StepSchemaTypes.AutomotiveDesign;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923427056))
    {
      result = StepSchemaTypes.BuildingDeisgn;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430669))
    {
      result = StepSchemaTypes.CastParts;
      return true;
    }
    // Two strings map to ConfigControlDesign. ToSchemaName returns only the first key; the second
    // is accepted only here.
    if (value == ResourceStrings2.GetString(-923430709) || value == ResourceStrings2.GetString(-923429901))
    {
      result = StepSchemaTypes.ConfigControlDesign;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430737))
    {
      result = StepSchemaTypes.DimensionalInspectionSchema;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430773))
    {
      result = StepSchemaTypes.ElectronicAssemblyInterconnect;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430830))
    {
      result = StepSchemaTypes.EngineeringProperties;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430850))
    {
      result = StepSchemaTypes.ExplicitDraughting;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430892))
    {
      result = StepSchemaTypes.FeatureBasedProcessPlanning;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430401))
    {
      result = StepSchemaTypes.FunctionalDataAndSchematics;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430475))
    {
      result = StepSchemaTypes.FurnitureCatalogAndInteriorDesign;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430548))
    {
      result = StepSchemaTypes.IntegratedCNC;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430592))
    {
      result = StepSchemaTypes.ManagedModelBased3DEngineering;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430598))
    {
      result = StepSchemaTypes.PlantSpatialConfiguration;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430632))
    {
      result = StepSchemaTypes.ProcessPlanning;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430150))
    {
      result = StepSchemaTypes.ProductLifeCycleSupport;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430228))
    {
      result = StepSchemaTypes.ShipArrangement;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430258))
    {
      result = StepSchemaTypes.ShipMouldedForm;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430289))
    {
      result = StepSchemaTypes.ShipStructures;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430334))
    {
      result = StepSchemaTypes.StructuralAnalysisDesign;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923430367))
    {
      result = StepSchemaTypes.TechnicalDataPackaging;
      return true;
    }
    // With no match, the out value is the enum's zero value, so callers must check the returned
    // bool, not the out value.
    result = default(StepSchemaTypes);
    return false;
  }
}
