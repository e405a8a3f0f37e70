/*
 * Builds a fixed set of eight CodeTable objects, each from three integer arguments and one of the
 * class's static uint arrays, and stores them in the table slots it inherits from
 * CodeTableSetBase.
 */
namespace ZenbeMex_NET_REST.Rendering.RtfCommons
{
    internal sealed partial class StandardCodeTableSet : CodeTableSetBase
    {
        /// <summary>
        /// These arrays are static, so every instance passes the same eight arrays to its new
        /// CodeTable objects.
        /// </summary>
        private static readonly uint[] firstTableData;
        private static readonly uint[] thirdTableData;
        private static readonly uint[] secondTableData;
        private static readonly uint[] fourthTableData;
        private static readonly uint[] sixthTableData;
        private static readonly uint[] seventhTableData;
        private static readonly uint[] fifthTableData;
        private static readonly uint[] eighthTableData;

        public StandardCodeTableSet()
        {
            FirstTable = new CodeTable(20, 128, 4, firstTableData);
            SecondTable = new CodeTable(21, 128, 4, secondTableData);
            ThirdTable = new CodeTable(0, 1, 4, thirdTableData);
            // The fourth and fifth tables get identical arguments (4, 129, 5) and differ only in
            // their data arrays.
            FourthTable = new CodeTable(4, 129, 5, fourthTableData);
            FifthTable = new CodeTable(4, 129, 5, fifthTableData);
            SixthTable = new CodeTable(5, 129, 5, sixthTableData);
            SeventhTable = new CodeTable(1, 129, 5, seventhTableData);
            EighthTable = new CodeTable(4, 1, 5, eighthTableData);
        }
    }
}
