using System;
using System.Text;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// Describes structure path to a entity in a container.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
	public sealed class ContainerPath
	{
		/// <summary>
		/// The root container path - points to a root folder of container.
		/// </summary>
		public static readonly ContainerPath Root = new ContainerPath();

		private readonly string[] _directories;
		private readonly ContainerPath _parent;

		private ContainerPath()
		{
			_directories = new string[] { };
			_parent = null;
		}

		private ContainerPath(ContainerPath parent, string newDirectory)
		{
			_parent = parent;
			// Each path stores its full directory list, e.g. a parent with ["a","b"] plus "c"
			// gives ["a","b","c"].
			_directories = new string[parent.Depth + 1];
			_directories[_directories.Length - 1] = newDirectory;
			for (int i = parent.Depth; i > 0; i--)
			{
				_directories[i - 1] = parent[i];
			}
		}

		/// <summary>
		/// Returns <c>true</c> when this instance is root item.
		/// </summary>
		public bool IsRoot { get { return _parent == null; } }

		/// <summary>
		/// Number of directories in this container path.
		/// </summary>
		public int Depth { get { return _directories.Length; } }

		/// <summary>
		/// Returns directory name for directory at specific depth.
		/// Returns an empty string if depth is <c>0</c>.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">If specified <c>depth</c> outside of bounds of [0..Depth] range.</exception>
		/// <param name="depth">The depth.</param>
		/// <returns>Name of the directory.</returns>
		public string this[int depth]
		{
			get
			{
				// Depth itself is a valid index, because indices are 1-based and 0 is a
				// placeholder for the root.
				if (depth < 0 || depth > Depth)
					throw new ArgumentOutOfRangeException("depth");
				return depth == 0 ? string.Empty : _directories[depth-1];
			}
		} 

		/// <summary>
		/// Creates the directory in this path.
		/// </summary>
		/// <param name="directoryName">Name of the directory to create.</param>
		/// <returns>Path that points to created directory.</returns>
		public ContainerPath CreateDirectory(string directoryName)
		{
			return new ContainerPath(this, directoryName);
		}

		/// <summary>
		/// Converts to string representation.
		/// </summary>
		/// <returns>String</returns>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			// Starts at 1 to skip the empty root entry; the root path gives an empty string.
			for (int i = 1; i <= Depth; i++)
			{
				if (builder.Length > 0)
				{
					builder.Append('\\');
				}
				builder.Append(this[i]);
			}
			return builder.ToString();
		}
	}
}
