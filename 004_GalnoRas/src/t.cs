/*
 * Holds two unrelated classes. One is a stream step that reads a block of values and pushes them
 * back in a rotated, possibly reversed order. The other is a metadata loader that opens BMP
 * images.
 */
using System.IO;
using System.Runtime.CompilerServices;
    internal sealed class PermutationDecoder : ObjectFactory
    {
        public override void Apply(StreamInflater inflater)
        {
            int start = inflater.ReadBufferedBits();
            int count = inflater.ReadBufferedBits();
            // A negative count, or one above the available bits, returns with nothing pushed,
            // although start and count have already been consumed.
            if (count < 0 || count > inflater.BitsAvailable())
            {
                return;
            }

            int[] array = new int[count];
            for (int i = 0; i < count; i++)
            {
                array[i] = inflater.ReadBufferedBits();
            }

            // Walks from index start-1, forward when start is positive and backward otherwise,
            // wrapping modulo count. For example, start 2 and count 3 push array[1], array[2],
            // array[0], while start 0 pushes array[2], array[1], array[0]. A count of 0 skips the
            // loop, so no modulo by zero occurs.
            int position = start - 1;
            for (int j = 0; j < count; j++)
            {
                inflater.PushBits(array[((position % count) + count) % count]);
                position += ((start > 0) ? 1 : (-1));
            }
        }
    }
    
    internal sealed class BmpMetadataLoader : MetadataPackageLoader
    {
        [SpecialName]
        internal override GalnoRas.Metadata.Common.FileFormat GetFileFormat()
        {
            return GalnoRas.Metadata.Common.FileFormat.Bmp;
        }

        protected override GalnoRas.Metadata.Common.RootMetadataPackage LoadPackage(Stream stream, GalnoRas.Metadata.Options.LoadOptions loadOptions)
        {
            try
            {
                // Any failure while detecting or opening the format yields null rather than an
                // exception, the same result as a stream that is not BMP.
                if (SelneNo.Image.GetFileFormat(stream) == SelneNo.FileFormat.Bmp)
                {
                    return new GalnoRas.Metadata.Formats.Image.BmpRootPackage(stream);
                }

                return null;
            }
            catch
            {
                return null;
            }
        }
    }
