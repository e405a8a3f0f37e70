/*
 * Holds the async flag and an optional Cancellation for a merge. There is no explicit constructor,
 * so they start at false and null, and this class has no serialization.
 */
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Options
{
    [ComVisible(false)]
    public class MergeOptions
    {
        private bool isAsync;
        private Cancellation cancellation;
        public bool IsAsync
        {
            get
            {
                return isAsync;
            }
            set
            {
                isAsync = value;
            }
        }
        public Cancellation Cancellation
        {
            get
            {
                return cancellation;
            }
            set
            {
                cancellation = value;
            }
        }
    }
}
