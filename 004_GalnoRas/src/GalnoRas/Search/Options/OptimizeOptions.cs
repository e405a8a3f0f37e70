/*
 * Holds one async flag for an optimize run, false by default. Serialize writes it to a stream as a
 * single bool, and the internal stream constructor reads it back.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    [ComVisible(false)]
    public class OptimizeOptions
    {
        private bool isAsync;
        public OptimizeOptions()
        {
            IsAsync = false;
        }
        internal OptimizeOptions(Stream stream)
        {
            IsAsync = BinarySerializer.ReadBool(stream);
        }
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
        internal void Serialize(Stream stream)
        {
            BinarySerializer.Write(IsAsync, stream);
        }
    }
}
