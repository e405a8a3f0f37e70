/*
 * A fillable with a pattern name, id, integer offsets, scale and a linked flag, plus pattern data
 * held as an int array with its own width and height.
 */
using SelneNo.FileFormats.Psd.Layers.LayerResources;

[TagAttribute]
internal interface IPatternFill : IFillable
{
    bool Linked { get; set; }

    double Scale { get; set; }

    string PointType { get; set; }

    string PatternName { get; set; }

    string PatternId { get; set; }

    int HorizontalOffset { get; set; }

    int VerticalOffset { get; set; }

    int[] PatternData { get; set; }

    int PatternWidth { get; set; }

    int PatternHeight { get; set; }
}
