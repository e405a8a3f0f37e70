/*
 * Holds four short values tied to a parent RecordBase4. Each value is read by a parameterless
 * overload and set by the overload that takes a short. The fields start at 0, and no range is
 * checked, so any short is kept.
 */
using Aspose.Drawing.Internal.Emf.MetaDotNet.Customs;


using Aspose.Drawing.Internal.Msf.MetaWin;

namespace Aspose.Drawing.Internal.Msf;
internal sealed class ShortQuad2 : RecordBase4
{
    private short first;
    private short second;
    private short third;
    private short fourth;
    internal ShortQuad2(RecordBase4 parent) : base(parent)
    {
    }
    internal short FirstShort()
    {
        return first;
    }
    internal void FirstShort(short value)
    {
        first = value;
    }
    internal short SecondShort()
    {
        return second;
    }
    internal void SecondShort(short value)
    {
        second = value;
    }
    internal short ThirdShort()
    {
        return third;
    }
    internal void ThirdShort(short value)
    {
        third = value;
    }
    internal short FourthShort()
    {
        return fourth;
    }
    internal void FourthShort(short value)
    {
        fourth = value;
    }
}
