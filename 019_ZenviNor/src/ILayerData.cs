/*
 * Layer data: width, height and a nullable-color palette, with segments grouped by ColorPlane and
 * also as one list, plus a settable tag.
 */
using System.Collections.Generic;

internal  interface ILayerData
{
    int GetWidth();
    int GetHeight();
    System.Nullable<System.Drawing.Color>[] GetPalette();
    System.Collections.Generic.Dictionary<ColorPlane, List<ColorSegment>> GetLayerMap();
    List<ColorSegment> GetLayerList();
    void SetTag(object tag);
}
