/*
 * Hands out one payload object per requested row, each carrying the engine's random source, its
 * direction flag and the row index.
 */
using System;

internal sealed class CbcEngine : IRowSource {
   private readonly RandomSource3 random;
   private readonly bool forEncryption;

   public CbcEngine(RandomSource3 random, bool forEncryption) {
      if(random == null) {
         throw new ArgumentNullException(StringTable2.Lookup(-2077780449));
      } else {
         this.random = random;
         this.forEncryption = forEncryption;
      }
   }

   /// <summary>
   /// Each call builds a fresh reader and nothing is cached, so asking for the same row twice gives
   /// two separate objects.
   /// </summary>
   public IEncodedPayload GetRow(int row) {
      return new CbcEngine.CountedReader(this.random, this.forEncryption, row);
   }

   private sealed class CountedReader : IEncodedPayload {
      private readonly RandomSource3 random;
      private readonly bool forEncryption;
      private readonly int row;

      internal CountedReader(RandomSource3 random, bool forEncryption, int row) {
         // Null is rejected here as well.
         if(random == null) {
            throw new ArgumentNullException(StringTable2.Lookup(-2077779998));
         } else {
            this.random = random;
            this.forEncryption = forEncryption;
            this.row = row;
         }
      }
   }
}
