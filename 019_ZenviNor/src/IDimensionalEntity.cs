using System.Numerics;

/// <summary>
/// Position and size values are plain doubles with no stated unit or range.
/// </summary>
internal interface IDimensionalEntity : IIfcCoordinate, IProfileDefinition, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    //
    // Summary:
    //     Gets the X value
    double GetX();

    //
    // Summary:
    //     Gets the Y value
    double GetY();

    //
    // Summary:
    //     Gets the Z value
    double GetZ();

    //
    // Summary:
    //     Gets the width
    double GetWidth();

    //
    // Summary:
    //     Gets the height
    double GetHeight();
}
