using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Fonts
{
    /// <summary>
    /// Represents font source which uses a folder to find font files.
    /// </summary>
    [ComVisible(false)]
    public sealed class FolderFontSource : IFontSource, IEquatable<FolderFontSource>
    {
        /// <summary>
        /// Never null, because the constructor rejects a null path, so GetHashCode and ToString can
        /// use it without a check.
        /// </summary>
        readonly string folderPath;
        readonly SearchOption searchOption;

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderFontSource"/> class.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        /// <param name="searchOption">The search option.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="folderPath"/> is null.</exception>
        /// <exception cref="System.IO.DirectoryNotFoundException"><paramref name="folderPath"/> does not exist.</exception>
        public FolderFontSource(string folderPath, SearchOption searchOption)
        {
            if (folderPath == null)
                throw new ArgumentNullException(nameof(folderPath));

            // The folder is checked only here. If it is deleted later, the instance keeps the path
            // and still compares equal to others that hold it.
            if (!Directory.Exists(folderPath))
                throw new DirectoryNotFoundException("Can't find folder " + folderPath + ".");

            this.folderPath = folderPath;
            this.searchOption = searchOption;
        }

        /// <summary>
        /// Gets the folder path.
        /// </summary>
        /// <value>The folder path.</value>
        public string FolderPath { get { return this.folderPath; } }

        /// <summary>
        /// Gets the search option.
        /// </summary>
        /// <value>The search option.</value>
        public SearchOption SearchOption { get { return this.searchOption; } }

        /// <summary>
        /// True only for AllFolders; TopDirectoryOnly gives false.
        /// </summary>
        internal bool IsAllFoldersSearch()
        {
            return SearchOption == SearchOption.AllFolders;
        }

        /// <summary>
        /// Determines whether the specified <see cref="FolderFontSource" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="FolderFontSource" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="FolderFontSource" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(FolderFontSource other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Paths compare ordinally and case-sensitively with no normalising, so "C:\Fonts" and
            // "c:\fonts\" are different sources even on a case-insensitive file system.
            return string.Equals(FolderPath, other.FolderPath) && SearchOption == other.SearchOption;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The class is sealed, so the cast succeeds only for an exact FolderFontSource.
            var fileSource = obj as FolderFontSource;
            if (!ReferenceEquals(fileSource, null))
                return Equals(fileSource);

            return false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same two fields as Equals, so equal sources hash alike. Example: a path
                // hash of 10 with AllFolders (1) gives (10*397)^1 = 3971. The unchecked block lets
                // large products wrap instead of throwing.
                return (FolderPath.GetHashCode()*397)^(int) SearchOption;
            }
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(FolderFontSource left, FolderFontSource right)
        {
            // Binds to the static object.Equals, which returns true for two nulls and false for
            // one null, and otherwise calls Equals(object).
            return Equals(left, right);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(FolderFontSource left, FolderFontSource right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Any value other than AllFolders, including an undefined enum value, is described as
            // current folder only.
            return SearchOption == SearchOption.AllFolders 
                ? FolderPath + " (search current folder and subfolders)"
                : FolderPath + " (search current folder only)";
        }
    }
}
