/*
 * Holds a flags store, a version that starts at 1, and a label.
 */
using System.Windows;
namespace ZenbeMex
{
    internal sealed class RequestState
    {
        internal ListLevelFlags store = new ListLevelFlags();
        internal int version = 1;
        internal string label;
    }
}
