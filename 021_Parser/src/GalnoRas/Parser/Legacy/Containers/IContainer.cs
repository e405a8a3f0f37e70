using System;
using System.Collections.ObjectModel;
using System.IO;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// Obsolete
    /// </summary>
    [Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface IContainer
    {
        /// <summary>
        /// Obsolete
        /// </summary>
        ReadOnlyCollection<Container.Entity> Entities { get; }

        /// <summary>
        /// Obsolete
        /// </summary>
        /// <param name="entity">Obsolete</param>
        /// <returns>Returns stream which is required to be disposed manually.</returns>
        Stream OpenEntityStream(Container.Entity entity);
    }
}
