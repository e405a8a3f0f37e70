/// <summary>
/// MatchesGrid returns 1 only when each entry of second is the transpose of the matching entry of
/// first. First is read as column and row in a width-wide grid, and second as row and column in a
/// height-wide grid. With width 3 and height 2, a first entry of 4 needs a second entry of 3. Any
/// mismatch returns 0.
/// </summary>
internal static class ScanTables
{
    public static int[] Table01;
    public static int[] Table02, Table03, Table04, Table05, Table06, Table07, Table08;
    public static int[] Table09, Table10, Table11, Table12, Table13, Table14;
    public static int[] Table15, Table16, Table17, Table18, Table19, Table20;
    public static int[] Table21, Table22, Table23, Table24, Table25, Table26, Table27;
    public static int[] Table28, Table29, Table30, Table31, Table32;

    public static int MatchesGrid(int[] first, int[] second, int width, int height)
    {
        for (int index = 0; index < checked(width * height); ++index)
        {
            int firstColumn = first[index] % width;
            int firstRow = first[index] / width;
            int secondColumn = second[index] % height;
            int secondRow = second[index] / height;
            if (firstColumn != secondRow || firstRow != secondColumn)
                return 0;
        }
        return 1;
    }
}
