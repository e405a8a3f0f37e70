/*
 * Image drawable that accepts format codes 9, 12 and 13 only. It overrides no CreateRecord, so the
 * visitor comes from the inherited class, and cloning copies state through FillClone.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class DwfWhipPNGGroup4Image : DwfWhipImageBase
    {
        protected override bool CheckFormat(int formatCode) => 
            (formatCode == 13) || ((formatCode == 9) || (formatCode == 12));

        internal override DwfWhipDrawable CloneDrawable()
        {
            DwfWhipPNGGroup4Image clone = new DwfWhipPNGGroup4Image();
            FillClone(clone);
            return clone;
        }
    }
}
