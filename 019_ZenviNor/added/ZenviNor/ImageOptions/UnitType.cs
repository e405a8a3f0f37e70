namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// The unit of drawing coordinates: the numbers of the drawing units follow the DXF $INSUNITS codes; Unitless is
    /// 21, the default ImageRendererBase takes; the others follow it.
    /// </summary>
    public enum UnitType
    {
        Inch = 1,
        Foot = 2,
        Mile = 3,
        Millimeter = 4,
        Centimenter = 5,
        Meter = 6,
        Kilometer = 7,
        MicroInch = 8,
        Mil = 9,
        Yard = 10,
        Angstrom = 11,
        Nanometer = 12,
        Micrometer = 13,
        Decimeter = 14,
        Decameter = 15,
        Hectometer = 16,
        Gigameter = 17,
        AstronomicalUnit = 18,
        LightYear = 19,
        Parsec = 20,
        Unitless = 21,
        Custom = 22,
        Pixel = 23,
        Point = 24,
        WmfUnit = 25
    }
}
