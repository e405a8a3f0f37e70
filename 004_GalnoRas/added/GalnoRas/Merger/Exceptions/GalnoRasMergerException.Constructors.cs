using System;

namespace GalnoRas.Merger.Exceptions
{
    public partial class GalnoRasMergerException
    {
        public GalnoRasMergerException()
        {
        }

        public GalnoRasMergerException(string message) : base(message)
        {
        }

        public GalnoRasMergerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
