/*
 * Four arc key points numbered 0 to 3, so the zero default is AnglePoint.
 */
namespace ZenviNor.FileFormats.Dgn.V8.Model.Structs
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum ArcAssociationKeyPoint
    {
        AnglePoint = 0,
        CenterPoint = 1,
        StartPoint = 2,
        EndPoint = 3
    }
}
