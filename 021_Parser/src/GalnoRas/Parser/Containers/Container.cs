using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Represents an archive or a mailbox.
    /// </summary>
    public abstract class Container : IContainer
    {
        /// <summary>
        /// Owned by this container and disposed with it; null for containers built through the
        /// parameterless constructor.
        /// </summary>
        private Stream containerStream;
        private ReadOnlyCollection<Entity> entities;
        private string mediaType;
        private Encoding encoding;

        /// <summary>
        /// Opens an entity.
        /// </summary>
        /// <param name="entity">The entity to be opened.</param>
        /// <returns>Data stream.</returns>
        protected abstract Stream OpenStream(Entity entity);

        /// <summary>
        /// Loads entities from container.
        /// </summary>
        /// <returns>List of container entities.</returns>
        protected abstract IList<Entity> LoadEntities();

        /// <summary>
        /// Initializes a new instance of the <see cref="Container"/> class.
        /// </summary>
        /// <param name="containerStream">Container data stream.</param>
        public Container(Stream containerStream)
            : this() {
            if (containerStream == null) {
                throw new ArgumentNullException("containerStream");
            }
            this.containerStream = containerStream;
            // The stream must be seekable; reading always starts from the beginning, whatever the
            // caller had read before.
            this.containerStream.Position = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Container"/> class.
        /// </summary>
        protected Container() {
            containerStream = null;
            entities = null;
        }

        /// <summary>
        /// Gets or sets container media type.
        /// </summary>
        /// <value>Container media type.</value>
        public string MediaType { get => mediaType; set => mediaType = value; }

        /// <summary>
        /// Gets or sets text encoding used by this container.
        /// </summary>
        /// <value>Text encoding used by this container.</value>
        public Encoding Encoding { get => encoding; set => encoding = value; }

        /// <summary>
        /// Gets a list of entities within container.
        /// </summary>
        public ReadOnlyCollection<Entity> Entities {
            // Entities are loaded lazily on first access and then cached until Dispose.
            get {
                Load();
                return entities;
            }
        }

        /// <summary>
        /// Gets container data stream.
        /// </summary>
        protected Stream ContainerStream => containerStream;

        /// <summary>
        /// Releases allocated resources.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Opens given container entity.
        /// </summary>
        /// <param name="entity">The entity to be opened.</param>
        /// <returns>Data stream.</returns>
        public Stream OpenEntityStream(Entity entity) {
            if (entity == null) {
                throw new ArgumentNullException("entity");
            }
            // Null is rejected here so that derived OpenStream implementations can assume a
            // non-null entity.
            return OpenStream(entity);
        }

        /// <summary>
        /// Loads a list of entities.
        /// </summary>
        protected void Load() {
            // LoadEntities runs at most once; a second call returns the cached list. After Dispose
            // the cache is cleared, so the next access would load again.
            if (entities == null) {
                entities = new ReadOnlyCollection<Entity>(LoadEntities());
            }
        }
        /// <summary>
        /// Releases unmanaged and, if the <paramref name="disposing"/> parameter is true, managed resources.
        /// </summary>
        /// <param name="disposing">Indicates whether to dispose managed resources.</param>
        protected virtual void Dispose(bool disposing) {
            // Both the stream and the cached entity list are released, and the stream reference is
            // cleared so that a second Dispose does nothing.
            if (containerStream != null) {
                containerStream.Dispose();
                containerStream = null;
            }
            entities = null;
        }

        ///<summary>
        /// Represents container entity, e.g. file or archived file.
        /// </summary>
        public sealed class Entity
        {
            private readonly IContainer owner;
            private readonly ContainerPath path;
            private readonly string name;
            private readonly string mediaType;
            private readonly DateTime? date;
            private readonly long size;
            /// <summary>
            /// Keys are stored in upper invariant case, so parameter lookup ignores case; values
            /// are kept as given.
            /// </summary>
            private readonly Dictionary<string, string> arguments;

            /// <summary>
            /// Initializes new instance of <see cref="Entity"/> class with no media type, date or size.
            /// </summary>
            public Entity(IContainer owner, string name, ContainerPath path)
                : this(owner, name, path, null, null, 0) {
            }

            /// <summary>
            /// Initializes new instance of <see cref="Entity"/> class.
            /// </summary>        
            /// <param name="owner">An owner of this entity.</param>
            /// <param name="name">Entity name.</param>
            /// <param name="path">Entity path within owner.</param>
            /// <param name="mediaType">Entity media type.</param>
            /// <param name="date">Entity date.</param>
            /// <param name="size">Entity size.</param>
            /// <param name="parameters">Entity parameters.</param>
            public Entity(IContainer owner, string name, ContainerPath path, string mediaType, DateTime? date, long size, params KeyValuePair<string, string>[] parameters) {
                if (owner == null) {
                    throw new ArgumentNullException("owner");
                }
                this.owner = owner;
                // A null name or media type becomes an empty string, so callers never get null
                // from Name or MediaType.
                this.name = name == null ? string.Empty : name;
                this.mediaType = mediaType ?? string.Empty;
                this.date = date;
                this.size = size;
                // A null path means the entity sits at the container root.
                this.path = path ?? ContainerPath.Root;
                this.arguments = new Dictionary<string, string>();
                if (parameters != null) {
                    foreach (KeyValuePair<string, string> param in parameters) {
                        // Null or empty keys are skipped; for duplicate keys that differ only in
                        // case, the last one wins.
                        if (!string.IsNullOrEmpty(param.Key)) {
                            arguments[param.Key.ToUpperInvariant()] = param.Value;
                        }
                    }
                }
            }

            /// <summary>
            /// Gets entity name.
            /// </summary>
            /// <value>Entity name.</value>
            public string Name => name;

            /// <summary>
            /// Gets entity path within owner container.
            /// </summary>
            /// <value>Entity path.</value>
            public ContainerPath Path => path;

            /// <summary>
            /// Gets entity media type.
            /// </summary>
            /// <value>Entity media type.</value>
            public string MediaType => mediaType;

            /// <summary>
            /// Gets entity date.
            /// </summary>
            /// <value>Entity date.</value>
            public DateTime? Date => date;

            /// <summary>
            /// Gets entity size in bytes.
            /// </summary>
            /// <value>Entity size.</value>
            public long Size => size;

            /// <summary>
            /// Gets entity parameter names.
            /// </summary>
            /// <value>Entity parameter names.</value>
            public ICollection<string> Keys => arguments.Keys;

            /// <summary>
            /// Gets parameter value.
            /// </summary>
            /// <param name="parameterName">Parameter name.</param>
            /// <value>Parameter value.</value>
            public string this[string parameterName] {
                get {
                    // An unknown, null or empty parameter name returns null instead of throwing.
                    if (string.IsNullOrEmpty(parameterName)) {
                        return null;
                    }
                    string name = parameterName.ToUpperInvariant();
                    if (!arguments.ContainsKey(name)) {
                        return null;
                    }
                    return arguments[name];
                }
            }

            /// <summary>
            /// Opens an entity for reading.
            /// </summary>
            /// <returns>Data stream.</returns>
            public Stream OpenStream() {
                // Opening goes back through the owner, which must still be undisposed.
                return owner.OpenEntityStream(this);
            }

            /// <summary>
            /// Converts the value of this entity to its equivalent string representation.
            /// </summary>
            /// <returns>A string representation of this value.</returns>
            public override string ToString() {
                // Root entities show only their name; nested ones are shown as path, a forward
                // slash, then the name, e.g. "a\b/c.txt".
                if (!Path.IsRoot) {
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", Path.ToString(), Name);
                }
                return Name;
            }
        }
    }
}
