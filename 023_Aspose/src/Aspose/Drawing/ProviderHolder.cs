/*
 * Creates one ServiceLogger at construction and returns that same instance, typed as Vc, from
 * every GetProvider call.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    internal sealed class ProviderHolder : StorageBackend
    {
        private ServiceLogger logger;

        public ProviderHolder()
        {
            logger = new ServiceLogger();
        }

        public Vc GetProvider()
        {
            return logger;
        }
    }
}
