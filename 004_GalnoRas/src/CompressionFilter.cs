/*
 * Wraps streams for encoding and decoding through FilterStream. Each direction is bound to one
 * CompressionStream state that the constructor creates and initializes, and every stream this
 * filter returns shares that state.
 */
using System.IO;

internal sealed class CompressionFilter : IStreamTransform3

{

   protected CompressionStream DecompressState;

   protected CompressionStream CompressState;

   public CompressionFilter()

   {

      DecompressState = new CompressionStream();

      DecompressState.InitDeflate();

      CompressState = new CompressionStream();

      CompressState.InitInflateLevel(-1);

   }

   public Stream Encode(Stream stream)

   {

      // Passing true marks this wrapper as the encoding direction.
      return new FilterStream(stream, this.CompressState, true);

   }

   public Stream Decode(Stream stream)

   {

      return new FilterStream(stream, this.DecompressState, false);

   }

   protected sealed class FilterStream : CipherStream

   {

      public FilterStream(Stream stream, CompressionStream state, bool compress)

         : base(stream)

      {

         bvxe = state;

         bvxi = compress;

         __n671fba30ee4e5f1a1e0a4b61(1);

      }

   }

}
