using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// Abstract ancestor for any document containers like zip, email etc.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class Container : IContainer
	{
		private readonly DisposeHelper _disposeHelper;
		private Stream _containerStream;
		private ReadOnlyCollection<Entity> _entries;
		private string _mediaType;
		private Encoding _encoding;
   
		/// <summary>
		/// Initializes a new instance of the <see cref="Container"/> class.
		/// </summary>
		/// <param name="containerStream">The container stream.</param>
		protected Container(Stream containerStream)
			: this()
		{
			if (containerStream == null)
			{
				throw new ArgumentNullException("containerStream");
			}
			_containerStream = containerStream;
			// Rewinds the stream so entity loading reads from the start even if the caller had
			// already read part of it.
			_containerStream.Position = 0;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Container"/> class.
		/// </summary>
		protected Container()
		{
			_disposeHelper = new DisposeHelper(false);
			_containerStream = null;
			_entries = null;
		}

		internal DisposeHelper DisposeHelper { get { return _disposeHelper; } }

		/// <summary>
		/// Containers media type for document matched this container.
		/// This property is used to open containers inside another containers.
		/// </summary>
		public string MediaType
		{
			get { return _mediaType; }
			set { _mediaType = value; }
		}

		/// <summary>
		/// Container default text encoding for entities inside container.
		/// This property is used in cases when entity media type is text but text encoding can't be detected by entity content.
		/// </summary>
		public Encoding Encoding
		{
			get { return _encoding; }
			set { _encoding = value; }
		}

		#region IContainer Members
	
		/// <summary>
		/// Provides access for entities stored inside this container
		/// </summary>
		public ReadOnlyCollection<Entity> Entities
		{
			get
			{
				// Entities are loaded lazily on first access and cached; later calls return the
				// same collection.
				Load();
				return _entries;
			}
		}

		#endregion


		/// <summary>
		/// Gets the container stream stream.
		/// </summary>
		/// <value>The container stream.</value>
		protected Stream ContainerStream
		{
			get { return _containerStream; }
		}

		#region IDisposable Members

		/// <summary>
		/// Releases all resources used by this <see cref="T:System.ComponentModel.Component" />.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region IContainer Members


		/// <summary>
		/// Opens the entity stream.
		/// </summary>
		/// <param name="entity">Entity instance returned by Entries collection.</param>
		/// <returns><see cref="Stream"/> instance with entity data.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="entity"/> is null.</exception>
		public Stream OpenEntityStream(Entity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}
			return OpenStream(entity);
		}
		#endregion

		/// <summary>
		/// Opens the entity stream.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		protected abstract Stream OpenStream(Entity entity);

		/// <summary>
		/// Loads the entities.
		/// </summary>
		/// <returns>Collection of entities from this container.</returns>
		protected abstract IList<Entity> LoadEntities();
		/// <summary>
		/// Loads the entities collection, this function is executed only once.
		/// </summary>
		protected void Load()
		{
			// Runs only while nothing is cached, so LoadEntities is called once per container
			// unless Dispose clears the cache.
			if (_entries == null)
			{
				_entries = new ReadOnlyCollection<Entity>(LoadEntities());
			}
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Nulling the stream after disposing makes repeated Dispose calls do nothing more.
			if (_containerStream != null)
			{
				_containerStream.Dispose();
				_containerStream = null;
			}
			// Clearing the cache means a later Entities access calls LoadEntities again, now
			// without a stream.
			_entries = null;
		}

	/// <summary>
    /// Describe a entity from this container.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class Entity
		{
			private readonly IContainer _container;
			private readonly ContainerPath _path;
			private readonly string _name;
			private readonly string _mediaType;
			private readonly DateTime? _date;
			private readonly long _size;
			private readonly Dictionary<string, string> _parameters;

			/// <summary>
			/// Initializes a new instance of the <see cref="Entity" /> class with no media type, date or size.
			/// </summary>
			public Entity(IContainer owner, string name, ContainerPath path)
				: this(owner, name, path, null, null, 0)
			{
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="Entity" /> class.
			/// </summary>
			/// <param name="owner">Parenr container that contains this entity.</param>
			/// <param name="name">The name of this entity.</param>
			/// <param name="path">The path to this entity.</param>
			/// <param name="mediaType">Type of the media for entity. You can use this string to request new container
			/// for entity using <see cref="GalnoRas.Parser.Legacy.Detectors.MediaType.MediaTypeDetector"/> instance.</param>
			/// <param name="date">Entity modification date or <c>null</c>.</param>
			/// <param name="size">Entity size in bytes.</param>
			/// <param name="parameters">Entity specific parameters.</param>
			public Entity(IContainer owner, string name, ContainerPath path, string mediaType, DateTime? date, long size, params KeyValuePair<string, string>[] parameters)
			{
				if (owner == null)
					throw new ArgumentNullException("owner");
				_container = owner;
				_name = name ?? string.Empty;
				_mediaType = mediaType ?? string.Empty;
				_date = date;
				_size = size;
				// A null path means the entity sits at the container root.
				_path = path ?? ContainerPath.Root;
				_parameters = new Dictionary<string, string>();
				if (parameters != null)
				{
					foreach (KeyValuePair<string, string> parameter in parameters)
					{
						// Entries with a null or empty key are dropped; keys are upper-cased, so
						// "Type" and "TYPE" collide and the later value wins.
						if (!string.IsNullOrEmpty(parameter.Key))
						{
							_parameters[parameter.Key.ToUpperInvariant()] = parameter.Value;
						}
					}
				}
			}
			/// <summary>
			/// Gets the entity name.
			/// </summary>
			public string Name { get { return _name; } }

			/// <summary>
			/// Gets the entity path.
			/// </summary>
			public ContainerPath Path { get { return _path; } }

			/// <summary>
			/// Gets the entity media type.
			/// </summary>
			public string MediaType { get { return _mediaType; } }

			/// <summary>
			/// Gets the entity modification date.
			/// </summary>
			public DateTime? Date { get { return _date; } }

			/// <summary>
			/// Gets the entity size in bytes.
			/// </summary>
			public long Size { get { return _size; } }

			/// <summary>
			/// Gets the collection of names of specific parameters for this entity.
			/// </summary>
			public ICollection<string> Keys { get { return _parameters.Keys; } }

			/// <summary>
			/// Gets the value of specific parameter for this entity.
			/// </summary>
			/// <param name="parameterName">The name  of required specific parameter.
			/// Rules of case sensitive for this parameter defined by reader class.</param>
			/// <returns>Value of parameter or <c>null</c> if parameter is not defined.</returns>
			public string this[string parameterName]
			{
				get
				{
					if (string.IsNullOrEmpty(parameterName))
					{
						return null;
					}
					// Lookup upper-cases the name to match how keys were stored, which makes it
					// case-insensitive.
					string params_name = parameterName.ToUpperInvariant();
					if (!_parameters.ContainsKey(params_name))
					{
						return null;
					}
					return _parameters[params_name];
				}
			}

			/// <summary>
			/// Opens the entity stream.
			/// </summary>
			/// <returns><see cref="Stream"/> instance with entity data.</returns>
			public Stream OpenStream()
			{
				return _container.OpenEntityStream(this);
			}
	
			/// <summary>
			/// Returns a <see cref="System.String"/> that represents this instance.
			/// </summary>
			/// <returns>
			/// A <see cref="System.String"/> that represents this instance.
			/// </returns>
			public override string ToString()
			{
				// Root entities print as the bare name; nested ones as "a\b/name", since the path
				// joins with backslashes and the name is added with a slash.
				if (!Path.IsRoot)
					return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", Path.ToString(), Name);
				return Name;
			}
		}
	}
}
