using System;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Represents a folder container that provides access to files.
    /// </summary>
    public sealed class FolderContainer : Container
    {
        #region Fields

        private readonly string directory;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderContainer"/> class.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <exception cref="System.ArgumentNullException">directory</exception>
        public FolderContainer(string directory)
        {
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }

            this.directory = directory;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads all entities from a specified directory.
        /// </summary>
        /// <returns>
        /// Returns a list of all found entities.
        /// </returns>
        /// <exception cref="System.IO.DirectoryNotFoundException"></exception>
        protected override IList<Entity> LoadEntities()
        {
            // Checked only for the root, so a missing directory fails with
            // DirectoryNotFoundException before the recursive walk begins.
            if (!Directory.Exists(this.directory))
            {
                throw new DirectoryNotFoundException();
            }

            return LoadFromFolder(ContainerPath.Root);
        }

        /// <summary>
        /// Opens a specified entity as a stream.
        /// </summary>
        /// <param name="entity">The instance of the entity.</param>
        /// <returns>
        /// Returns the opened stream.
        /// </returns>
        protected override Stream OpenStream(Entity entity)
        {
            string folder = GetCurrentFolder(entity.Path);
            // The file is rebuilt from the root directory, the entity's relative path and its
            // name, so renaming or moving files after loading makes this open fail.
            return File.OpenRead(Path.Combine(folder, entity.Name));
        }

        /// <summary>
        /// Gets the entity current folder.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        /// Returns the entity current folder.
        /// </returns>
        private string GetCurrentFolder(ContainerPath path)
        {
            // The container path is used as a relative path under the root directory, so the
            // result is only as correct as its string form.
            return Path.Combine(this.directory, path.ToString());
        }

        /// <summary>
        /// Loads all entities from a directory.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        /// Returns a list of all found entities.
        /// </returns>
        private List<Entity> LoadFromFolder(ContainerPath path)
        {
            // Files of a folder come before the entities of its subfolders, giving a depth-first
            // listing order.
            List<Entity> list = LoadFiles(path);
            DirectoryInfo directoryInfo = new DirectoryInfo(GetCurrentFolder(path));
            foreach (DirectoryInfo subDir in directoryInfo.GetDirectories())
            {
                // Recursion follows every subdirectory with no depth limit or cycle check.
                list.AddRange(LoadFromFolder(path.CreateDirectory(subDir.Name)));
            }
            
            return list;
        }

        /// <summary>
        /// Loads all file entities from a specified directory.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        /// Returns a list of all found file entities.
        /// </returns>
        private List<Entity> LoadFiles(ContainerPath path)
        {
            List<Entity> list = new List<Entity>();
            DirectoryInfo directoryInfo = new DirectoryInfo(GetCurrentFolder(path));
            foreach (FileInfo info in directoryInfo.GetFiles())
            {
                list.Add(new Entity(this, info.Name, path));
            }

            return list;
        }

        #endregion
    }
}
