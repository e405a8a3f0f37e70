/*
 * Items that hold a reference-type parent and an integer index, with both assigned in one
 * _SetLogicalParent call.
 */
namespace ZenviNor.FileFormats.GLB.Collections
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IChildOf<TParent>
            where TParent : class
    {
        int LogicalIndex { get; }

        TParent LogicalParent { get; }

        void _SetLogicalParent(TParent parent, int index);
    }
}
