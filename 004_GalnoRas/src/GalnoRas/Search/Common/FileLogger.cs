using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
	/// <summary>File logger.</summary>
	[ComVisible(false)]
	public class FileLogger : ILogger
	{
		private readonly string _filePath;

		private readonly double _maxSize;

		/// <summary>Gets log file path.</summary>
		public string FilePath { get { return this._filePath; } }

		/// <summary>Gets maximum size of the log file.</summary>
		public double MaxSize { get { return this._maxSize; } }

		/// <summary>Initializes a new instance of the <see cref="FileLogger"/> class.</summary>
		/// <param name="filePath">The log file path.</param>
		/// <param name="maxSize">Maximum size of the log file.</param>
		public FileLogger(string filePath, double maxSize)
		{
			this._filePath = filePath;
			this._maxSize = maxSize;
		}

		private void Write(string message)
		{
			try
			{
				// A null path turns logging off without any error.
				if (this._filePath == null)
					return;
				FileInfo file = new FileInfo(this._filePath);
				if (!file.Exists)
				{
					DirectoryInfo directory = file.Directory;
					if (!directory.Exists)
						directory.Create();
					// The empty file is created first so its length can be read below.
					using (file.Create()) { }
					// A fresh FileInfo is needed because the old one still holds the state from
					// before the file existed.
					file = new FileInfo(this._filePath);
				}
				string message2 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "\t" + message;
				// The new line is counted at two bytes per character, and maxSize is in megabytes.
				// A limit of 1.0 allows 1,048,576 bytes.
				if ((file.Length + message2.Length * 2) / 1024.0 / 1024.0 > this._maxSize)
					this.BackupLog();
				using (StreamWriter streamWriter = File.AppendText(this._filePath))
					streamWriter.WriteLine(message2);
			}
			catch (Exception ex)
			{
				// Logging to the file failed, so the message goes to the debug output instead.
				System.Diagnostics.Debug.WriteLine(ex.Message);
			}
		}

		private void BackupLog()
		{
			string directoryName = new FileInfo(this._filePath).Directory.FullName;
			int index = 0;
			string path2;
			do
			{
				// This picks the first tempN.temp name that does not yet exist in the log's
				// folder.
				path2 = Path.Combine(directoryName, "temp" + index.ToString(CultureInfo.InvariantCulture) + ".temp");
				++index;
			}
			while (File.Exists(path2));
			byte[] buffer = new byte[4096];
			using (Stream stream1 = File.OpenRead(this._filePath))
			{
				using (Stream stream2 = File.Create(path2))
				{
					// Only the last half of the size limit is kept. A limit of 2.0 keeps the final
					// 1,048,576 bytes.
					long num = (long)(this._maxSize * 1024.0 * 1024.0 * 0.5);
					long length = stream1.Length - num;
					stream1.Position = length < 0L ? 0L : length;
					while (true)
					{
						int count = stream1.Read(buffer, 0, buffer.Length);
						if (count != 0)
							stream2.Write(buffer, 0, count);
						else
							break;
					}
				}
			}
			// The old log is deleted first because File.Move on .NET Framework will not overwrite
			// an existing file.
			File.Delete(this._filePath);
			File.Move(path2, this._filePath);
		}

		/// <summary>Write the error message to the log file.</summary>
		public void Error(string message)
		{
			this.Write(message);
		}

		/// <summary>Write the trace message to the log file.</summary>
		public void Trace(string message)
		{
			this.Write(message);
		}
	}
}
