/*
 * Gathers several page areas into one group whose bounds are derived from its members. The
 * constructor copies the input into a new list and sorts that copy with
 * LicenseBootstrap.AreaComparer. It stores the result as Areas, then sets Rectangle from
 * LicenseBootstrap.GetUnionRectangle over the sorted list.
 */
namespace GalnoRas.Parser.Data
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;


    [ComVisible(false)]
    public sealed class PageGroupArea : PageArea
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEnumerable<PageArea> groupAreas;

        /// <summary>
        /// Null goes to the base as the rectangle because the bounds can only be computed after the
        /// areas are copied and sorted. Rectangle is assigned at the end.
        /// </summary>
        public PageGroupArea(IEnumerable<PageArea> areas, Page page)
            : base(page, null)
        {
            if (areas == null)
            {
                throw new ArgumentNullException("areas");
            }
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            // Because the input is copied first, later changes to the caller's collection do not
            // reach the group, and sorting leaves the caller's order untouched.
            var list = new List<PageArea>(areas);
            list.Sort(LicenseBootstrap.AreaComparer<PageArea>.Default);
            Areas = list;
            Rectangle = LicenseBootstrap.GetUnionRectangle<PageArea>(Areas);
        }

        public IEnumerable<PageArea> Areas
        {
            get
            {
                return groupAreas;
            }
            private set
            {
                groupAreas = value;
            }
        }
    }
}
