/*
 * Decides once, in the static constructor, whether a type named by a string-table entry can be
 * resolved. Any exception during the lookup counts as not available.
 */
using System;

namespace Aspose.PSD
{
    internal static class TypeAvailabilityCheck
    {
        private static readonly bool isTypeAvailable;

        static TypeAvailabilityCheck()
        {
            try
            {
                isTypeAvailable = Type.GetType(StringTable.GetString(1625563372)) != null;
            }
            catch
            {
                isTypeAvailable = false;
            }
        }
    }
}
