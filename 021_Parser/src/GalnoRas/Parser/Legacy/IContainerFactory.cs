using System.IO;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Factory methods for <see cref="Containers.Container">Container</see>.
    /// </summary>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface IContainerFactory
    {
        /// <summary>
        /// Loads the specified container.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>Returns loaded <see cref="Containers.Container">container</see>.</returns>
        Containers.Container CreateContainer(string fileName);

        /// <summary>
        /// Loads the container with the specified load options.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="loadOptions">Load options.</param>
        /// <returns>Returns loaded <see cref="Containers.Container">container</see>.</returns>
        Containers.Container CreateContainer(string fileName, LoadOptions loadOptions);

        /// <summary>
        /// Loads the container from the specified stream.
        /// </summary>
        /// <remarks>It's user responsibility to close the stream.</remarks>
        /// <param name="stream"></param>
        /// <returns>Returns loaded <see cref="Containers.Container">container</see>.</returns>
        Containers.Container CreateContainer(Stream stream);

        /// <summary>
        /// Loads the container from the specified stream and with the specified load options.
        /// </summary>
        /// <remarks>It's user responsibility to close the stream.</remarks>
        /// <param name="stream"></param>
        /// <param name="loadOptions">Load options.</param>
        /// <returns>Returns loaded <see cref="Containers.Container">container</see>.</returns>
        Containers.Container CreateContainer(Stream stream, LoadOptions loadOptions);
    }
}
