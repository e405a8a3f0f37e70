using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using Container = GalnoRas.Parser.Legacy.Containers.Container;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// Special type of container that contains set of tables accessed with <see cref="DbConnection"/> and provides access to it through common <see cref="IContainer"/> interface.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public class DbContainer : IContainer
	{
		private readonly ReadOnlyCollection<Container.Entity> _entities;
		private readonly DisposeHelper _disposeHelper;
		private DbConnection _connection;

		/// <summary>
		/// Initializes a new instance of the <see cref="DbContainer"/> class.
		/// </summary>
		/// <param name="connection">The <see cref="DbConnection"/>instance.</param>
		public DbContainer(DbConnection connection)
		{
			_disposeHelper = new DisposeHelper(false);
			if (connection == null)
				throw new ArgumentNullException("connection");
			// An already open connection is used as is; a closed one is opened here.
			if (connection.State == System.Data.ConnectionState.Closed)
				connection.Open();
			_connection = connection;
			// Tables are listed once at construction; tables added later are not seen.
			_entities = new ReadOnlyCollection<Container.Entity>(LoadEntities());
		}

		internal DisposeHelper DisposeHelper { get { return _disposeHelper; } }

		/// <summary>
		/// Gets collection of reader entities - reader tables in this container.
		/// </summary>
		public ReadOnlyCollection<Container.Entity> Entities { get { return _entities; } }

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

		/// <summary>
		/// Gets the table reader for table with specific name.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns>Instance of <see cref="DbTableReader"/> that reads values from specified table.</returns>
		public DbTableReader GetTableReader(string tableName)
		{
			return new DbTableReader(_connection, tableName);
		}

		#region IContainer Members

		/// <summary>
		/// Opens the entity stream.
		/// </summary>
		/// <param name="entity">Entity instance returned by Entries collection.</param>
		/// <returns><see cref="Stream"/> instance with entity data stored inside reader table - all of its rows and columns where keep as
		/// tab separated lines and columns.</returns>
		public Stream OpenEntityStream(Container.Entity entity)
		{
			// The whole table is buffered in memory before the stream is returned.
			Stream content = new MemoryStream();
			using (DbTableReader reader = new DbTableReader(_connection, entity.Name))
			using (TextWriter writer = new StreamWriter(content, new UTF8Encoding(false), 1024, true))
			{
				string strLine = reader.ReadLine();
				while (strLine != null)
				{
					writer.Write(strLine);
					strLine = reader.ReadLine();
					// Line breaks go only between rows, so there is no trailing newline and an
					// empty table gives an empty stream.
					if (strLine != null)
					{
						writer.WriteLine();
					}
				}
			}
			// Rewound so the caller reads from the first byte.
			content.Position = 0;
			DisposeHelper.RegisterSideResource("streams", 1);
			DisposeHelper.RegisterSideResource(content);
			return content;
		}

		#endregion

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
		/// <remarks>
		///     The <paramref name="disposing"/> parameter should be false when called from a finalizer, and true when called from the
		///     System.IDisposable.Dispose() method. In other words, it is true when deterministically
		///     called and false when non-deterministically called.
		/// </remarks>
		protected virtual void Dispose(bool disposing)
		{
			if (_connection != null)
			{
				_connection.Dispose();
				_connection = null;
			}
		}

		/// <summary>
		/// Loads list of reader entities from this container.
		/// </summary>
		/// <returns></returns>
		private IList<Container.Entity> LoadEntities()
		{
			bool evaluate = TrialHelper.CheckForTrial();
			List<Container.Entity> list = new List<Container.Entity>();
			foreach (System.Data.DataRow reader in _connection.GetSchema("Tables").Rows)
			{
				// When CheckForTrial returns false, only the first five tables are kept, and they
				// are returned without sorting.
				if (!evaluate && list.Count >= 5)
				{
					return list;
				}
				string tableName = Convert.ToString(reader["TABLE_NAME"]);
				// Size is 0 because the text length is unknown until the table is read.
				list.Add(new Container.Entity(this, tableName, ContainerPath.Root, "text/etabs", null, 0));
			}
			list.Sort(new EntityComparer());
			return list;
		}

		#region Nested type: EntityComparer

		private sealed class EntityComparer : IComparer<Container.Entity>
		{
			#region IComparer<ContainerEntity> Members
			public int Compare(Container.Entity x, Container.Entity y)
			{
				// Ordinal-culture comparison of names uses the current culture via CompareTo.
				return x.Name.CompareTo(y.Name);
			}
			#endregion
		}
		#endregion
	}
}
