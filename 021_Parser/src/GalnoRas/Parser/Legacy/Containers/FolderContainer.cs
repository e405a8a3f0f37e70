using System;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// This class allows to enumerate entities from the folder.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class FolderContainer : Container
    {
        private readonly string directory;

        /// <summary>
        /// Creates new instance of the folder container.
        /// </summary>
        /// <param name="directory">Path to a folder with documents.</param>
        public FolderContainer(string directory)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");
            this.directory = directory;
        }
        
        /// <summary>
        /// Parses directory and loads information about entities in a collection.
        /// </summary>
        /// <returns>Collection of <b>Entity</b></returns>
        protected override IList<Entity> LoadEntities()
        {
            // check if directory exists
            if (!Directory.Exists(this.directory))
                throw new DirectoryNotFoundException();
            // Enumeration is recursive from the root, so files in every subfolder become entities
            // with their relative path.
            return this.LoadEntities(ContainerPath.Root);
        }

        /// <summary>
        /// Creates a stream to read an entity.
        /// </summary>
        /// <param name="entity">Entity to read.</param>
        /// <returns>stream.</returns>
        protected override Stream OpenStream(Entity entity)
        {
            // Opens straight from disk relative to the base folder; a file removed since listing
            // throws FileNotFoundException here.
            Stream stream = File.OpenRead(Path.Combine(GetDirectory(entity.Path), entity.Name));
            // Counted as one in-use resource even though the stream is file-backed, matching how
            // the other containers count.
            this.DisposeHelper.RegisterSideResource("streams", 1);
            this.DisposeHelper.RegisterSideResource(stream);
            return stream;
        }

        private string GetDirectory(ContainerPath path)
        {
            // The root path's string form is combined onto the base folder, giving the folder
            // itself for top-level files.
            return Path.Combine(this.directory, path.ToString());
        }

        private List<Entity> LoadEntities(ContainerPath path)
        {
            // Files of a folder come before those of its subfolders, so entities are listed
            // depth-first with parents first.
            List<Entity> entities = GetFiles(path);
            DirectoryInfo directoryInfo = new DirectoryInfo(GetDirectory(path));
            foreach (DirectoryInfo childDirectory in directoryInfo.GetDirectories())
                entities.AddRange(this.LoadEntities(path.CreateDirectory(childDirectory.Name)));
            return entities;
        }

        private List<Entity> GetFiles(ContainerPath path)
        {
            List<Entity> entities = new List<Entity>();
            DirectoryInfo directoryInfo = new DirectoryInfo(GetDirectory(path));
            foreach (FileInfo fileInfo in directoryInfo.GetFiles())
                entities.Add(new Entity(this, fileInfo.Name, path));
            return entities;
        }
    }
}
