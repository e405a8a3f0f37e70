namespace GalnoRas.Conversion.Contracts
{
    using System;
    using System.Collections.Generic;
#if NETFRAMEWORK
    using System.Runtime.InteropServices;
#endif

    /// <summary>
    /// The PersonalStorage folder information.
    /// </summary>
#if NETFRAMEWORK
    [ComVisible(false)]
#endif
    public sealed class PersonalStorageFolderInfo : ValueObject
    {
        private readonly string name;

        private readonly int itemsCount;

        private readonly IList<PersonalStorageItemInfo> items;

        private readonly List<PersonalStorageFolderInfo> subFolders = new List<PersonalStorageFolderInfo>();

        internal PersonalStorageFolderInfo(string name, IList<PersonalStorageItemInfo> items)
        {
            this.name = name;
            this.itemsCount = items.Count;
            this.items = items;
        }

        /// <inheritdoc cref="Object.ToString()" />
        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, ItemsCount);
        }

        /// <summary>
        /// Gets the name of folder.
        /// </summary>
        public string Name => this.name;

        /// <summary>
        /// Gets the number of items in folder.
        /// </summary>
        public int ItemsCount => this.itemsCount;

        /// <summary>
        /// Gets the list of subfolders.
        /// </summary>
        public IList<PersonalStorageFolderInfo> SubFolders => this.subFolders;

        /// <summary>
        /// Gets the items from the folder.
        /// </summary>
        public IList<PersonalStorageItemInfo> Items => this.items;

        /// <inheritdoc cref="ValueObject.GetEqualityComponents" />
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Name;
            yield return ItemsCount;
            foreach (var item in Items)
            {
                yield return item;
            }

            foreach (var subFolder in SubFolders)
            {
                yield return subFolder;
            }
        }

        internal void AddSubFolder(PersonalStorageFolderInfo info)
        {
            this.subFolders.Add(info);
        }
    }
}
