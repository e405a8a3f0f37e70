/*
 * Maps a kind to a new PJ instance. Monochrome gives DJ and MatrixTrc gives MatrixTrcTransform.
 * Both lookup-table kinds share hJ, the only one that receives the two profiles. Any other kind
 * throws NotSupportedException.
 */
#nullable disable
using System;

#nullable enable
    internal sealed class TransformFactory
    {
      public TransformFactory()
      {
      }

      public static PJ Create(WJ kind, ChunkBase inputProfile, ChunkBase outputProfile)
      {
        switch (kind)
        {
          case WJ.Monochrome:
            return (PJ) new DJ();
          case WJ.MatrixTrc:
            return (PJ) new MatrixTrcTransform();
          case WJ.N3DLut:
          case WJ.N4DLut:
            return (PJ) new hJ(inputProfile, outputProfile);
          default:
            throw new NotSupportedException(string.Format(ResourceCache.Lookup(596708399), (object) kind));
        }
      }
    }
