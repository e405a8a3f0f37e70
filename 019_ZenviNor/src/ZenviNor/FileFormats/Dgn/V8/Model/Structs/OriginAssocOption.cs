/*
 * Two origin choices, and the zero default selects InsertionPoint.
 */
namespace ZenviNor.FileFormats.Dgn.V8.Model.Structs
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum OriginAssocOption
    {
        InsertionPoint = 0,
        UpperLeftPoint = 1
    }
}
