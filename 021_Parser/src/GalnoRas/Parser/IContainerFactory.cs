using System.Linq;

using System.IO;
using GalnoRas.Parser.Containers;

namespace GalnoRas.Parser
{
    /// <summary>
    /// Provides container loading functionality
    /// </summary>
    public interface IContainerFactory
    {
        /// <summary>
        /// Creates container from file path
        /// </summary>
        /// <param name="fileName">File name</param>
        Container CreateContainer(string fileName);
        /// <summary>
        /// Creates container from file path and load options
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <param name="loadOptions"><see cref="LoadOptions"/></param>
        Container CreateContainer(string fileName, LoadOptions loadOptions);
        /// <summary>
        /// Creates container from stream
        /// </summary>
        /// <param name="stream">Source stream</param>
        Container CreateContainer(Stream stream);
        /// <summary>
        /// Creates container from stream and load options
        /// </summary>
        /// <param name="stream">Source stream</param>
        /// <param name="loadOptions"><see cref="LoadOptions"/></param>
        Container CreateContainer(Stream stream, LoadOptions loadOptions);
    }
}
