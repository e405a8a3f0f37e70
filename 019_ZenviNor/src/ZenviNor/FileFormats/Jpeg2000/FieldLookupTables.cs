/*
 * Static tables looked up by marker type. Every getter reads position (int)markerType + 1, so the
 * value -1 maps to element 0 and 0 maps to element 1. The five arrays are parallel and must each
 * cover every GammaKind value plus one.
 */
namespace ZenviNor.FileFormats.Jpeg2000
{
    internal sealed class FieldLookupTables
    {
        private static int[] widths;
        private static int[] heights;
        private static string[] names;
        private static int[] offsets;
        private static int[] sizes;
        
        public static int GetWidth(GammaKind markerType)
        {
            return widths[(int)markerType + 1];
        }
        
        public static int GetHeight(GammaKind markerType)
        {
            return heights[(int)markerType + 1];
        }
        
        public static string GetName(GammaKind markerType)
        {
            return names[(int)markerType + 1];
        }
        
        public static int GetOffset(GammaKind markerType)
        {
            return offsets[(int)markerType + 1];
        }
        
        public static int GetSize(GammaKind markerType)
        {
            return sizes[(int)markerType + 1];
        }
    }
}
