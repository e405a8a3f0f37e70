/*
 * Contract for reading triangular facets through an StlBinaryReader and IStlConverter. TryGetNext
 * yields facets one at a time, and CheckResultCount checks a collected queue.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Stl.StlObjects;

namespace ZenviNor.FileFormats.Stl.Core.Interfaces.Interpretator
{
    internal interface IStlInterpretatorStrategy
    {
        int ParameterCount { get; }

        int VerifyFileHeader(string fileHeader);
        void Init(StlBinaryReader reader, IStlConverter converter);
        bool TryGetNext(out TriangularFacet facet);

        bool CheckResultCount(Queue<TriangularFacet> result);
    }
}
