using System;
using System.Diagnostics;

namespace GalnoRas.Viewer.Results
{
	/// <summary>
	/// Resource belongs to the <see cref="Page"/>.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class Resource
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string fileName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool nested;

		/// <summary>
		/// Create new instance of <see cref="Resource"/> class.
		/// </summary>
		/// <param name="fileName">Resource file name.</param>
		/// <param name="nested">True if resource is nested in another file.</param>
		public Resource(string fileName, bool nested)
		{
			// Only the constructor rejects a null or empty name. The FileName setter stores any
			// value.
			if (String.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "fileName");
			}

			FileName = fileName;
			Nested = nested;
		}

		/// <summary>
		/// Gets the file name.
		/// </summary>
		public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				fileName = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Resource"/> is nested in another file.
		/// </summary>
		public bool Nested
		{
            get
            {
                return nested;
            }
            set
            {
                nested = value;
            }
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// This parses as Nested ? FileName + " (nested)" : (FileName ?? ""), so the empty
			// fallback applies only when not nested. For example, "img.png" nested gives "img.png
			// (nested)".
			return Nested ? FileName + " (nested)" : FileName ?? "";
		}
	}
}
