using System;
using System.Collections.Generic;
using GalnoRas.Signature.Domain;

/// <summary>
/// A class to hold the files of a directory.
/// </summary>
internal sealed class DirectoryScanner
{
    private String path;
    private String baseName;
    private DateTime lastWriteTime;
    private bool isDirectory;

    private String searchPattern;

    private List<FileDescription> files;

    /// <summary>
    /// Initializes a new instance of the <see cref="DirectoryScanner" /> class.
    /// </summary>
    /// <param name="path">The path.</param>
    public DirectoryScanner(String path)
        : this(path, string.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DirectoryScanner" /> class.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="searchPattern">The search pattern.</param>
    public DirectoryScanner(String path, String searchPattern)
    {
        Path = path;
        BaseName = string.Empty;
        IsDirectory = false;

        SearchPattern = searchPattern;
        IsDirectory = System.IO.Directory.Exists(Path);

        LastWriteTime = DateTime.Now;
        if (IsDirectory)
        {
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Path);
            LastWriteTime = di.LastWriteTime;
            BaseName = System.IO.Path.GetDirectoryName(Path);
        }

        Files = new List<FileDescription>();

        if (IsDirectory)
        {
            SearchPattern = String.IsNullOrEmpty(SearchPattern) ? Helper.filterSupportedFiles : SearchPattern;
            foreach (String file in System.IO.Directory.GetFiles(Path, SearchPattern))
            {
                Files.Add(new FileDescription(file));
            }
        }
    }

    /// <summary>
    /// Gets or sets the path.
    /// </summary>
    /// <value>The path.</value>
    public String Path
    {
        get { return path; }
        protected set { path = value; }
    }

    /// <summary>
    /// Gets or sets the parent directory name.
    /// </summary>
    /// <value>The parent directory name.</value>
    public String BaseName
    {
        get { return baseName; }
        set { baseName = value; }
    }

    /// <summary>
    /// Gets or sets the last write time.
    /// </summary>
    /// <value>The last write time.</value>
    public DateTime LastWriteTime
    {
        get { return lastWriteTime; }
        set { lastWriteTime = value; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a directory.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is a directory; otherwise, <c>false</c>.
    /// </value>
    public bool IsDirectory
    {
        get { return isDirectory; }
        private set { isDirectory = value; }
    }

    /// <summary>
    /// Gets or sets the optional file search pattern.
    /// </summary>
    /// <value>The file search pattern.</value>
    public String SearchPattern
    {
        get { return searchPattern; }
        set { searchPattern = value; }
    }

    /// <summary>
    /// Gets the files.
    /// </summary>
    /// <value>The files.</value>
    public List<FileDescription> Files
    {
        get { return files; }
        private set { files = value; }
    }
}
