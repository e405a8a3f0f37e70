using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// Keeps the side resources a container hands out (streams it creates for its entities), counted by
    /// kind, so that they are known to belong to the container.
    /// </summary>
    internal sealed class DisposeHelper
    {
        private readonly bool isDisposed;
        private readonly Dictionary<string, int> counts;
        private readonly List<IDisposable> resources;

        public DisposeHelper(bool isDisposed)
        {
            this.isDisposed = isDisposed;
            this.counts = new Dictionary<string, int>();
            this.resources = new List<IDisposable>();
        }

        public void RegisterSideResource(string kind, int count)
        {
            int current;
            this.counts.TryGetValue(kind, out current);
            this.counts[kind] = current + count;
        }

        public void RegisterSideResource(IDisposable resource)
        {
            this.resources.Add(resource);
        }
    }
}
