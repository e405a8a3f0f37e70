using System.Collections.ObjectModel;

namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Represents zip-like containers that provide container entities enumeration
    /// and entity input stream creation
    /// </summary>
    public interface IContainer
    {
        /// <summary>
        /// Gets container entities collection
        /// </summary>
        ReadOnlyCollection<Container.Entity> Entities { get; }
        /// <summary>
        /// Opens read-only input stream for this container entity. Disposing is done by the caller
        /// </summary>
        /// <param name="entity">Container entity</param>
        /// <returns>Entity input stream</returns>
        System.IO.Stream OpenEntityStream(Container.Entity entity);
    }
}
