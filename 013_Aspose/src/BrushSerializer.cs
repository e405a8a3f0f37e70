using System.IO;

/// <summary>
/// Saves blend data.
/// </summary>
internal class BrushSerializer : ComponentSerializer
{
    /// <summary>
    /// Brush data fields.
    /// </summary>
    private readonly BrushDataFlags flags;

    /// <summary>
    /// Initializes a new instance of the <see cref = "BrushSerializer"/> class.
    /// </summary>
    /// <param name = "brushData">Brush data.</param>
    internal BrushSerializer(BrushDataFlags brushData)
    {
        flags = brushData;
    }

    /// <summary>
    /// Saves blend to stream.
    /// </summary>
    /// <param name = "brushConstructor">Brush class instance.</param>
    /// <param name = "writer">Binary writer.</param>
    internal override void Serialize(RecordBase brushConstructor, BinaryWriter writer)
    {
        BrushData brush = (BrushData)(object)brushConstructor;

        // The transform, when flagged, is written before any blend data.
        if ((this.flags & BrushDataFlags.BrushDataTransform) > 0)
        {
            new BrushHeaderWriter().Serialize(brush.GetTransform(), writer);
        }

        //save blends
        if ((this.flags & BrushDataFlags.BrushDataPresetColors) == 0)
        {
            if ((this.flags & BrushDataFlags.BrushDataBlendFactorsH) > 0)
            {
                if ((this.flags & BrushDataFlags.BrushDataBlendFactorsV) > 0)
                {
                    new BlendFactorWriter().Serialize(brush.GetBlends()[0], writer);
                    new BlendFactorWriter().Serialize(brush.GetBlends()[1], writer);
                }
                else
                {
                    // With only the horizontal flag, blend entry 1 is written, not entry 0.
                    new BlendFactorWriter().Serialize(brush.GetBlends()[1], writer);
                }
            }
        }
        else
        {
            // With preset colors, blend data is written only when the horizontal flag is clear;
            // the vertical flag picks which writer handles entry 0.
            if ((this.flags & BrushDataFlags.BrushDataBlendFactorsH) == 0)
            {
                if ((this.flags & BrushDataFlags.BrushDataBlendFactorsV) == 0)
                {
                    new SingleFactorWriter().Serialize(brush.GetBlends()[0], writer);
                }
                else
                {
                    new BlendFactorWriter().Serialize(brush.GetBlends()[0], writer);
                }
            }
        }
    }
}
