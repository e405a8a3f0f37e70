/*
 * Abstract base for every region found on a page, pairing the owning Page with a bounding
 * Rectangle. Page cannot change once set, while Rectangle has a protected setter so derived
 * classes that compute their bounds after this constructor runs can assign them later.
 */
namespace GalnoRas.Parser.Data
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;


    [ComVisible(false)]
    public abstract class PageArea
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Rectangle areaRectangle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Page areaPage;

        /// <summary>
        /// Nothing is checked here. Derived constructors validate their own arguments, and the
        /// group constructors pass null as the rectangle and fill it in afterwards.
        /// </summary>
        protected PageArea(Page page, Rectangle rectangle)
        {
            Page = page;
            Rectangle = rectangle;
        }

        public Rectangle Rectangle
        {
            get
            {
                return areaRectangle;
            }
            protected set
            {
                areaRectangle = value;
            }
        }

        public Page Page
        {
            get
            {
                return areaPage;
            }
            private set
            {
                areaPage = value;
            }
        }
    }
}
