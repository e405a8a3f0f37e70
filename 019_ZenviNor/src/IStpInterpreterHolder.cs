/*
 * Holds a swappable STP interpreter strategy and exposes a queue of triangular facets, which are
 * taken first in, first out.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Models;

interface IStpInterpreterHolder
{
    IStpInterpreterStrategy GetStrategy();
    void SetStrategy(IStpInterpreterStrategy strategy);

    Queue<TriangularFacet> GetFacetQueue();
}
