/*
 * Exposes the tables of a database connection as container entities whose content is the table's
 * rows as comma-separated text. The constructor opens the connection if it is closed and lists the
 * tables once. OpenEntityStream then reads a table, named by the entity's Name, through
 * DbTableReader into an in-memory stream. GetTableReader shares the same connection, and Dispose
 * releases it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.IO;
using System.Text;

namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Represents database container.
    /// </summary>
    public class DbContainer : IContainer
    {
        /// <summary>
        /// Filled once in the constructor, so tables created later never appear.
        /// </summary>
        private readonly ReadOnlyCollection<Container.Entity> entities;
        private DbConnection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="DbContainer"/> class.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        public DbContainer(DbConnection connection) {
            if (connection == null) {
                throw new ArgumentNullException("connection");
            }

            // Only a Closed connection is opened here, because GetSchema and the table readers
            // need an open one.
            if (connection.State == System.Data.ConnectionState.Closed) {
                connection.Open();
            }
            this.connection = connection;
            entities = new ReadOnlyCollection<Container.Entity>(DetectEntities());
        }

        /// <summary>
        /// Gets a list of entities within container.
        /// </summary>
        public ReadOnlyCollection<Container.Entity> Entities => entities;

        /// <summary>
        /// Releases allocated resources.
        /// </summary>
        public void Dispose() {
            if (connection != null) {
                connection.Dispose();
                connection = null;
            }
        }

        /// <summary>
        /// Creates table reader for the specified table saved in this database.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <returns>Table reader.</returns>
        public DbTableReader GetTableReader(string tableName) {
            // After Dispose the connection is null, and DbTableReader then throws
            // ArgumentNullException.
            return new DbTableReader(connection, tableName);
        }

        /// <summary>
        /// Opens given container entity.
        /// </summary>
        /// <param name="entity">The entity to be opened.</param>
        /// <returns>Data stream.</returns>
        public Stream OpenEntityStream(Container.Entity entity) {
            // The whole table is buffered in memory before the stream is returned.
            Stream stream = new System.IO.MemoryStream();
            using (DbTableReader reader = new DbTableReader(connection, entity.Name))
            using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true)) {
                string line = reader.ReadLine();
                while (line != null) {
                    writer.Write(line);
                    line = reader.ReadLine();
                    // The separator goes only between rows, so rows "a,b" and "c,d" give "a,b", a
                    // line break, then "c,d", with no trailing break.
                    if (line != null) {
                        writer.WriteLine();
                    }
                }
            }
            // Rewinds so the caller reads from the first byte.
            stream.Position = 0;
            return stream;
        }

        private IList<Container.Entity> DetectEntities() {
            bool fullAccess = License.Validate();
            List<Container.Entity> list = new List<Container.Entity>();
            System.Data.DataTable schema = connection.GetSchema("Tables");
            foreach (System.Data.DataRow row in schema.Rows) {
                // When License.Validate is false, the list stops at five tables and is returned
                // before the sort below.
                if (!fullAccess && list.Count == 5) {
                    return list;
                }
                string name = Convert.ToString(row["TABLE_NAME"]);
                // Each table becomes a root-level entity of Matrix media type with no date and
                // zero size.
                list.Add(new Container.Entity(this, name, ContainerPath.Root, MediaTypeNames.Matrix, null, 0, new KeyValuePair<string, string>[0]));
            }

            // Orders entities by table name using string.CompareTo, which compares by the current
            // culture.
            list.Sort(
                delegate (Container.Entity entity1, Container.Entity entity2) {
                    return entity1.Name.CompareTo(entity2.Name);
                }
            );

            return list;
        }
    }
}
