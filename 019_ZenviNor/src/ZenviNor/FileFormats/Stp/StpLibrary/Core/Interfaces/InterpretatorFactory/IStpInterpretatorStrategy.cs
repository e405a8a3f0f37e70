/*
 * Contract for pulling triangular facets one at a time through an StpBinaryReader and
 * IStpConverter after Init.
 */
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Models;

namespace ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpretatorFactory
{
    internal interface IStpInterpretatorStrategy
    {
        int ParameterCount { get; }

        int VerifyFileHeader(string fileHeader);
        void Init(StpBinaryReader reader, IStpConverter converter);
        bool TryGetNext(out TriangularFacet facet);
    }
}
