/*
 * Collects the image-stream positions of STL facets by draining an interpreter strategy that can
 * be swapped through SetStrategy.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter;
using ZenviNor.FileFormats.Stl.StlObjects;

namespace ZenviNor
{
    internal sealed class StlFacetPositionReader : QueueSource
    {
        private IStlInterpreterStrategy strategy;

        internal StlFacetPositionReader(IStlInterpreterStrategy interpreterStrategy)
        {
            SetStrategy(interpreterStrategy);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public IStlInterpreterStrategy Strategy()
        {
            return strategy;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetStrategy(IStlInterpreterStrategy value)
        {
            strategy = value;
        }

        /// <summary>
        /// Calls TryGetNext until it returns false and enqueues each facet's PositionInImageStream
        /// in that order; a null strategy gives an empty queue instead of an error.
        /// </summary>
        public Queue<int> CollectPositions()
        {
            Queue<int> queue = new Queue<int>();
            TriangularFacet triangularFacet;
            if (Strategy() == null)
            {
                return queue;
            }

            while (Strategy().TryGetNext(out triangularFacet))
            {
                queue.Enqueue(triangularFacet.PositionInImageStream);
            }

            return queue;
        }
    }
}
