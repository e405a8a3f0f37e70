/*
 * Reports no support: both methods return false and never invoke the callbacks they are given.
 */
using System;

namespace Aspose.Drawing
{
    internal sealed class StubPlatform
    {
        internal static bool IsSupported()
        {
            return false;
        }

        internal static bool TryStart(Action<Handle> onHandle, Action<bool> onComplete)
        {
            return false;
        }
    }
}
