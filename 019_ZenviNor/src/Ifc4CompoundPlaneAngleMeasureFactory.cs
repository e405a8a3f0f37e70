  /*
   * Supplies a new IfcCompoundPlaneAngleMeasure4 value on every GetIfcType call, through the
   * IIfcTypeProvider interface.
   */
  using ZenviNor.FileFormats.Ifc;
  using ZenviNor.FileFormats.Ifc.IFC4.Types;

  internal sealed class Ifc4CompoundPlaneAngleMeasureFactory : IIfcTypeProvider
  {
    public IIfcType GetIfcType()
    {
      return new IfcCompoundPlaneAngleMeasure4();
    }
  }
