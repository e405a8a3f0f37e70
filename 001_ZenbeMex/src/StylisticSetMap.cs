/*
 * Builds, once per process in a static constructor, a fixed lookup from the StylisticSet values
 * Set01 through Set20 to the matching shaping FontFeature, and creates one shared TextRunOperator
 * held as a TextShaper. Both fields are set before any static member of the class is used and are
 * never replaced.
 */
using System.Collections.Generic;
internal static class StylisticSetMap
{
    private static readonly TextShaper shaper;
    private static readonly Dictionary<StylisticSet, ZenbeMex.Shaping.FontFeature> featureMap;
    static StylisticSetMap()
    {
        // Keys map one to one by number, so Set07 yields StylisticSet07; an enum value outside
        // these twenty entries has no key, and an indexer lookup on it would throw
        // KeyNotFoundException.
        featureMap = new Dictionary<StylisticSet, ZenbeMex.Shaping.FontFeature>()
        {
            {StylisticSet.Set01, ZenbeMex.Shaping.FontFeature.StylisticSet01},
            {StylisticSet.Set02, ZenbeMex.Shaping.FontFeature.StylisticSet02},
            {StylisticSet.Set03, ZenbeMex.Shaping.FontFeature.StylisticSet03},
            {StylisticSet.Set04, ZenbeMex.Shaping.FontFeature.StylisticSet04},
            {StylisticSet.Set05, ZenbeMex.Shaping.FontFeature.StylisticSet05},
            {StylisticSet.Set06, ZenbeMex.Shaping.FontFeature.StylisticSet06},
            {StylisticSet.Set07, ZenbeMex.Shaping.FontFeature.StylisticSet07},
            {StylisticSet.Set08, ZenbeMex.Shaping.FontFeature.StylisticSet08},
            {StylisticSet.Set09, ZenbeMex.Shaping.FontFeature.StylisticSet09},
            {StylisticSet.Set10, ZenbeMex.Shaping.FontFeature.StylisticSet10},
            {StylisticSet.Set11, ZenbeMex.Shaping.FontFeature.StylisticSet11},
            {StylisticSet.Set12, ZenbeMex.Shaping.FontFeature.StylisticSet12},
            {StylisticSet.Set13, ZenbeMex.Shaping.FontFeature.StylisticSet13},
            {StylisticSet.Set14, ZenbeMex.Shaping.FontFeature.StylisticSet14},
            {StylisticSet.Set15, ZenbeMex.Shaping.FontFeature.StylisticSet15},
            {StylisticSet.Set16, ZenbeMex.Shaping.FontFeature.StylisticSet16},
            {StylisticSet.Set17, ZenbeMex.Shaping.FontFeature.StylisticSet17},
            {StylisticSet.Set18, ZenbeMex.Shaping.FontFeature.StylisticSet18},
            {StylisticSet.Set19, ZenbeMex.Shaping.FontFeature.StylisticSet19},
            {StylisticSet.Set20, ZenbeMex.Shaping.FontFeature.StylisticSet20}
        };
        // Created once, after the map, and shared by every caller of this class.
        shaper = new TextRunOperator();
    }
}
