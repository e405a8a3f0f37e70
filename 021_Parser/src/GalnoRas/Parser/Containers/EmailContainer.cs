using System;
using System.Collections.ObjectModel;
using System.IO;

namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Represents an email container that provides access to email messages.
    /// </summary>
    public sealed class EmailContainer : IContainer
    {
        #region Fields

        /// <summary>
        /// Set once by the constructor and cleared on dispose; a null value is the disposed state
        /// that GetLoader checks for.
        /// </summary>
        private IEmailLoader loader;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailContainer" /> class.
        /// </summary>
        /// <param name="connectionInfo">The connection info.</param>
        /// <exception cref="ArgumentNullException">connectionInfo</exception>
        public EmailContainer(EmailConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo");
            }

            // The connection type alone picks the loader; any value other than Imap, Pop or Ews
            // throws, so a new connection type needs a case here.
            switch (connectionInfo.ConnectionType)
            {
                case EmailConnectionType.Imap:
                    this.loader = new ImapEmailLoader(connectionInfo);
                    break;
                case EmailConnectionType.Pop:
                    this.loader = new PopEmailLoader(connectionInfo);
                    break;
                case EmailConnectionType.Ews:
                    this.loader = new EwsEmailLoader(connectionInfo);
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the email connection info.
        /// </summary>
        public EmailConnectionInfo ConnectionInfo
        {
            get { return GetLoader().GetConnectionInfo(); }
        }

        /// <summary>
        /// Gets a collection of container entities.
        /// </summary>
        /// <returns>
        /// Returns a collection of container entities.
        /// </returns>
        public ReadOnlyCollection<Container.Entity> Entities
        {
            get { return GetLoader().Entities; }
        }

        /// <summary>
        /// Gets a loader.
        /// </summary>
        /// <returns>
        /// Returns a loader.
        /// </returns>
        /// <exception cref="System.ObjectDisposedException"></exception>
        private IEmailLoader GetLoader()
        {
            // Every public member goes through this check, so any use after Dispose throws
            // ObjectDisposedException instead of a null reference error.
            if (this.loader == null)
            {
                throw new ObjectDisposedException(null);
            }

            return this.loader;
        }

        #endregion

        #region IContainer Members

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Safe to call more than once, because DisposeResources skips a loader that is already
            // null.
            DisposeResources();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Opens a specified container entity to read it as a stream.
        /// </summary>
        /// <param name="entity">The instance of the entity to read.</param>
        /// <returns>
        /// Returns a stream that is used to read the data from the entity.
        /// </returns>
        public Stream OpenEntityStream(Container.Entity entity)
        {
            return GetLoader().OpenEntityStream(entity);
        }

        #endregion

        /// <summary>
        /// Disposes the resources.
        /// </summary>
        private void DisposeResources()
        {
            if (this.loader != null)
            {
                this.loader.Dispose();
                // Clearing the field is what marks the container as disposed for GetLoader.
                this.loader = null;
            }
        }
    }
}
