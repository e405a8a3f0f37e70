using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Results
{
	/// <summary>
	/// Information about result of indexed document deletion attempt.
	/// </summary>
	[ComVisible(false)]
	public class PathDeleteResult
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _isSuccess;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _error;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _path;

		/// <summary>
		/// Values are set once through private setters, so callers outside the class cannot change
		/// a result after construction.
		/// </summary>
		internal PathDeleteResult(bool isSuccess, string error, string path)
		{
			SetIsSuccess(isSuccess);
			SetError(error);
			SetPath(path);
		}

		/// <summary>
		/// True if document was deleted successfully.
		/// </summary>
		public bool IsSuccess
		{
			get { return _isSuccess; }
		}

        private void SetIsSuccess(bool value)
        {
            _isSuccess = value;
        }

		/// <summary>
		/// Error message if document was not deleted.
		/// </summary>
		public string Error
		{
			get { return _error; }
		}

        private void SetError(string value)
        {
            _error = value;
        }

		/// <summary>
		/// Path to document.
		/// </summary>
		public string Path
		{
			get { return _path; }
		}

        private void SetPath(string value)
        {
            _path = value;
        }
	}
}
