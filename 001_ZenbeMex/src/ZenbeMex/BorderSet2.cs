/*
 * Border collection over page setup data. Create records each requested BorderType in a
 * SortedList, keyed by the type with its integer value, and wraps the set in a BorderCollection.
 * Border options are read back from the page setup's own borders.
 */
using System.Collections.Generic;

namespace ZenbeMex
{
    internal sealed class BorderSet2 : IBorderCollection
    {
        private readonly PageSetupData pageSetup;

        private readonly SortedList<BorderType, int> borderTypes;

        private BorderSet2(PageSetupData pageSetup, SortedList<BorderType, int> borderTypes)
        {
            this.pageSetup = pageSetup;
            this.borderTypes = borderTypes;
        }

        internal static ZenbeMex.BorderCollection Create(PageSetupData pageSetup, BorderType[] types)
        {
            SortedList<BorderType, int> sortedList = new SortedList<BorderType, int>();
            // SortedList.Add throws ArgumentException on a repeated key, so types must not list
            // the same BorderType twice.
            foreach (BorderType borderType in types)
            {
                sortedList.Add(borderType, (int)borderType);
            }

            return new ZenbeMex.BorderCollection(new BorderSet2(pageSetup, sortedList));
        }

        public object GetBorderOption(int index)
        {
            // The integer index is cast back to BorderType to pick the page's border, and
            // BorderBuilder.cpfs turns that border into the returned value.
            return BorderBuilder.cpfs(pageSetup.PageBorders()[(BorderType)index]);
        }

        public object GetAttribute(int index)
        {
            return null;
        }

        public void SetBorderOption(int index, object value)
        {
        }

        [System.Runtime.CompilerServices.SpecialName]
        public SortedList<BorderType, int> GetBorderWidths()
        {
            return borderTypes;
        }
    }
}
