/*
 * Image drawable that accepts format codes 2 through 8, hands out a DwfWhipImageConverter as its
 * visitor and clones by letting FillClone copy its state into a new instance.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class DwfWhipImage : DwfWhipImageBase
    {
        internal override IDwfDrawableVisitor CreateRecord() => 
            new DwfWhipImageConverter();

        internal override DwfWhipDrawable CloneDrawable()
        {
            DwfWhipImage clone = new DwfWhipImage();
            FillClone(clone);
            return clone;
        }

        /// <summary>
        /// Only codes 2 to 8 pass; code 9, for example, returns false and is taken by
        /// DwfWhipPNGGroup4Image instead.
        /// </summary>
        protected override bool CheckFormat(int formatCode) => 
            (formatCode == 2) || ((formatCode == 3) || ((formatCode == 4) || ((formatCode == 5) || ((formatCode == 6) || ((formatCode == 7) || (formatCode == 8))))));
    }
}
