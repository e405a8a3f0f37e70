/*
 * Wraps one EmfPlusPath as a structure object, so that a path can be carried where a structure
 * object is expected.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusLinePath : EmfPlusStructureObjectType
    {
        EmfPlusPath linePath;

        public EmfPlusLinePath()
        {
        }

        public EmfPlusPath LinePath
        {
            get { return this.linePath; }
            set { this.linePath = value; }
        }
    }
}
