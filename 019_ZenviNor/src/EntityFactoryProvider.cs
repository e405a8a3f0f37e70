/*
 * Chooses a renderer for an IFC schema version and builds a new instance on each call; any version
 * other than IFC2X3, IFC4 and IFC4X3 throws NotSupportedException.
 */
using System;
using ZenviNor.FileFormats.Ifc;

internal sealed class EntityFactoryProvider
{
    public static IPartRenderer GetFactory(IfcVersion version)
    {
        switch (version)
        {
            case IfcVersion.IFC2X3:
                return new ProjectStructureBuilder2X3();
            case IfcVersion.IFC4:
                return new IfcModelBuilder2();
            case IfcVersion.IFC4X3:
                return new IfcModelBuilder();
            default:
                throw new NotSupportedException();
        }
    }
}
