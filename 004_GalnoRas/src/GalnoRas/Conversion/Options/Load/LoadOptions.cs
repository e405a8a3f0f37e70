using System;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Base options class for all types of loaded documents.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class LoadOptions : ValueObject
    {
        /// <summary>
        /// Stays Unknown until a derived constructor or setter assigns a concrete format.
        /// </summary>
        private FileType _format = FileType.Unknown;

        protected LoadOptions()
        {
        }

        /// <summary>
        /// Gets or sets the File type.
        /// </summary>
        public virtual FileType Format { get => _format; protected set => _format = value; }
    }
}
