using System;
using System.Collections.ObjectModel;
using System.IO;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// This class allows to enumerate email messages from the server.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class EmailContainer : IContainer, IDisposable
    {
        private readonly StreamSet streams;
        private EmailServerContainer container;

        /// <summary>
        /// Creates new instance of the EMAIL container.
        /// </summary>
        /// <param name="connectionInfo">Initial loading options.</param>
        public EmailContainer(EmailConnectionInfo connectionInfo)
        {
            // The stream set is created before the null check, so it exists even when the
            // constructor throws.
            this.streams = new StreamSet(false);
            if (connectionInfo == null)
                throw new ArgumentNullException("connectionInfo");

            // Each supported type returns from inside its case; falling out of the switch means an
            // unknown enum value, which is rejected below.
            switch (connectionInfo.ConnectionType)
            {
                case EmailConnectionType.Ews:
                    // create EWS container
                    this.container = new ExchangeWebServicesContainer(connectionInfo);
                    return;
                case EmailConnectionType.Pop:
                    // parse POP3 mailbox
                    this.container = new Pop3Container(connectionInfo);
                    return;
                case EmailConnectionType.Imap:
                    // parse IMAP mailbox
                    this.container = new ImapContainer(connectionInfo);
                    return;
            }

            // something wrong if we are here, this should never happen!
            throw new InvalidOperationException();
        }
        
        internal StreamSet InternalStreams
        {
            get { return this.streams; }
        }
        
        /// <summary>
        /// Provides access to connection settings which were passed to the constructor.
        /// </summary>
        public EmailConnectionInfo ConnectionInfo
        {
            // Goes through GetContainer, so reading it after Dispose throws
            // ObjectDisposedException.
            get { return this.GetContainer().GetConnectionInfo(); }
        }
        
        /// <summary>
        /// Returns entities.
        /// </summary>
        /// <returns>Entities as <b>ReadOnlyCollection&lt;Entity&gt;</b>.</returns>
        public ReadOnlyCollection<Container.Entity> Entities
        {
            get { return this.GetContainer().Entities; }
        }

        private EmailServerContainer GetContainer()
        {
            // A null container means Dispose has run; every public member except Dispose routes
            // through here to fail fast.
            if (this.container == null)
                throw new ObjectDisposedException(null);
            return this.container;
        }
        
        /// <summary>
        /// Dispose this container and free all resources.
        /// </summary>
        public void Dispose()
        {
            this.FreeResources();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Creates a stream to read an entity.
        /// </summary>
        /// <param name="entity">Entity to read.</param>
        /// <returns>Stream</returns>
        public Stream OpenEntityStream(Container.Entity entity)
        {
            Stream stream = this.GetContainer().OpenEntityStream(entity);
            // Streams are registered with the tracker before being handed out, so the caller
            // receives an already-tracked stream.
            StreamSet.TrackStream(stream);
            return stream;
        }

        private void FreeResources()
        {
            // Safe to call more than once: the second call finds the container cleared and does
            // nothing.
            if (this.container != null)
            {
                this.container.Dispose();
                this.container = null;
            }
        }
    }
}
