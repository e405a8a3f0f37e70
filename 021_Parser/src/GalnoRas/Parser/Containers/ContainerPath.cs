using System.Text;

namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Represents path within container.
    /// </summary>
    public sealed class ContainerPath
    {
        /// <summary>
        /// Holds the full chain of names from the top level down, so an indexer lookup does not
        /// walk parents.
        /// </summary>
        private readonly string[] entityPath;
        private readonly ContainerPath parent;

        /// <summary>
        /// Represents unit root directory, e.g. archive root.
        /// </summary>
        public static readonly ContainerPath Root = new ContainerPath();

        private ContainerPath() {
            entityPath = new string[0];
            parent = null;
        }

        private ContainerPath(ContainerPath containerPath, string name) {
            parent = containerPath;
            // The parent's parts are copied in and the new name is appended last; e.g. the parent
            // ["a"] plus "b" gives ["a","b"].
            entityPath = new string[containerPath.Depth + 1];

            entityPath[entityPath.Length - 1] = name;
            for (int i = containerPath.Depth; i > 0; i--) {
                entityPath[i - 1] = containerPath[i];
            }
        }

        /// <summary>
        /// Gets if path is root path.
        /// </summary>
        /// <value>Is root path.</value>
        public bool IsRoot => parent == null;

        /// <summary>
        /// Gets path depth.
        /// </summary>
        /// <value>Path depth.</value>
        public int Depth => entityPath.Length;

        /// <summary>
        /// Gets path part from the path by depth.
        /// </summary>
        /// <value>Path part.</value>
        public string this[int depth] {
            get {
                // Depth 0 is allowed and means the root, which returns an empty string; valid
                // values are 0 through Depth.
                if (depth < 0 || depth > Depth) {
                    throw new System.ArgumentOutOfRangeException("depth");
                }
                return depth == 0 ? string.Empty : entityPath[depth - 1];
            }
        }

        /// <summary>
        /// Creates directory path within this path.
        /// </summary>
        /// <param name="directoryName">Directory name.</param>
        /// <returns>The created directory path.</returns>
        public ContainerPath CreateDirectory(string directoryName) {
            return new ContainerPath(this, directoryName);
        }

        /// <summary>
        /// Converts the value of this entity to its equivalent string representation.
        /// </summary>
        /// <returns>A string representation of this value.</returns>
        public override string ToString() {
            StringBuilder builder = new StringBuilder();
            // Parts are joined with backslashes starting from depth 1; the root gives an empty
            // string.
            for (int i = 1; i <= Depth; i++) {
                if (builder.Length > 0) {
                    builder.Append('\\');
                }
                builder.Append(this[i]);
            }
            return builder.ToString();
        }
    }
}
