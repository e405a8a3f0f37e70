using System.IO;
using GalnoRas.Search.Common;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Search
{
    /// <summary>
    /// Index updater.
    /// </summary>
	[ComVisible(false)]
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "IDisposable interface is not required.")]
	public class IndexUpdater
	{
		#region Fields
		
		IBlockWriter updateObserver;
		static readonly Version v18_5 = new Version("18.5");
		static readonly Version v19_5 = new Version("19.5");
		static readonly Version v20_3 = new Version("20.3");
		static readonly Version v20_6 = new Version("20.6");
		static readonly Version v20_7 = new Version("20.7");
		static readonly Version v22_7 = new Version("22.7");

		#endregion

		#region Methods

		/// <summary>
		/// Detects whether an index is the latest supported version.
		/// </summary>
		/// <param name="indexPath">Path to an index.</param>
		/// <returns>True if an index is the latest supported version.</returns>
		public bool IsLatestVersion(string indexPath)
		{
			return CreateVersionHandler(indexPath).IsEnd();
		}

		/// <summary>
		/// Detects whether an index can changes its version.
		/// </summary>
		/// <param name="indexPath">Path to an index.</param>
		/// <returns>True if an index can changes its version.</returns>
		public bool CanUpdateVersion(string indexPath)
		{
			return CreateVersionHandler(indexPath).HasMore();
		}

		/// <summary>
		/// Updates index structure to the latest supported version.
		/// </summary>
		/// <param name="indexPath">Path to an index.</param>
		/// <param name="newIndexPath">New path to an index.</param>
		/// <returns>Result of update process.</returns>
		public VersionUpdateResult UpdateVersion(string indexPath, string newIndexPath)
		{
			// IsEnd is checked before HasMore, so an index that is already current is never
			// reported as unsupported.
			var handler = CreateVersionHandler(indexPath);
			if (handler.IsEnd())
			{
				return VersionUpdateResult.AlreadyUpToDate;
			}
			if (!handler.HasMore())
			{
				return VersionUpdateResult.Unsupported;
			}
			var indexInfo = handler.ReadBlock(indexPath);
			indexInfo.SetIndexPath(indexPath);
			indexInfo.SetIndexName(newIndexPath);
			// The observer receives the block before the rebuild starts.
			if (updateObserver != null)
			{
				updateObserver.WriteBlock(indexInfo);
			}
			Update(indexInfo);
			return VersionUpdateResult.Updated;
		}

		#endregion

		#region Internal Methods

		internal void SetUpdateObserver(IBlockWriter observer)
		{
			this.updateObserver = observer;
		}

		internal static IBlockReader CreateVersionHandler(string indexPath)
		{
			Version version = GetVersion(indexPath);
			if (version < v18_5)
			{
				return new NullStyleProvider();
			}
			if (version < v19_5)
			{
				return new TokenizingRule();
			}
			if (version < v20_3)
			{
				return new ParsedTextBuilder();
			}
			if (version < v20_6)
			{
				return new SegmentParser();
			}
			if (version < v20_7)
			{
				return new ValueSetFactory();
			}
			if (version < v22_7)
			{
				return new PatternMatcher();
			}
			return new BooleanDefaults();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// A new index is created at the new path, its dictionaries are synchronized from the old
		/// data, and only then are the old entries added to it.
		/// </summary>
		void Update(SearchIndexContext info)
		{
			var index = new Index(info.GetIndexName(), info.GetIndexSettings(), true);
			var synchronizer = new DictionarySynchronizer(info, index.GetEngine());
			synchronizer.SyncDictionaries();
			string[] filesToRestore = info.GetEntries().ToArray();
			index.Add(filesToRestore);
		}

		/// <summary>
		/// Any parse failure, including the empty string returned for a missing or unreadable file,
		/// yields 0.0.0.0.
		/// </summary>
		static Version GetVersion(string directory)
		{
			try
			{
				return new Version(GetVersionString(directory));
			}
			catch (Exception)
			{
				return new Version(0, 0, 0, 0);
			}
		}

		/// <summary>
		/// Any error while opening or reading index.info returns an empty string instead of
		/// throwing, and a null string read from the file also becomes empty.
		/// </summary>
		static string GetVersionString(string directory)
		{
			try
			{
				using (var fs = new FileStream(Path.Combine(directory, "index.info"), FileMode.Open, FileAccess.Read))
				{
					using (var reader = new BinaryStreamCodec(fs))
					{
						string versionString = reader.ReadFramedString();
						return versionString == null ? string.Empty : versionString;
					}
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		#endregion
	}
}
