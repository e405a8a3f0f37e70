/*
 * Declares the COM-visible contract for one captured match: its full value, a named group's value,
 * and a further capture run over a group.
 */
using System.Runtime.InteropServices;

namespace MFiles.DocUtils
{
    [Guid("D61C7718-CA60-413f-8A53-0CF24EE827CD")]
    [ComVisible(true)]
    public interface ICapturedMatch
    {
        string Value { get; } // full match

        string GetValueOfGroup(string name);

        ICapturedMatches CaptureTextOfGroup(
            string name,
            string captureExpression);
    }
}
