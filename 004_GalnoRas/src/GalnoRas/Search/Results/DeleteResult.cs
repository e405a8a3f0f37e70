using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Results
{
	/// <summary>
	/// Deletion results returned by the <see cref="GalnoRas.Search.Index.Delete(string[], string)">Delete</see>
	/// method.
	/// </summary>
	[ComVisible(false)]
	public class DeleteResult
	{
		internal DeleteResult(PathDeleteResult[] itemResults, int totalCount, int failedCount, string[] errors) 
		{  
			this.ItemResults = itemResults;
			this.TotalCount = totalCount;
			// The success count is derived rather than passed in: 5 processed with 2 failed gives
			// 3. The arrays are stored by reference, so the private setters do not stop changes to
			// their elements.
			this.SuccessCount = totalCount - failedCount;
			this.FailedCount = failedCount;
			this.Errors = errors;
		}

		/// <summary>
		/// Gets deletion results of each folder path specified in the 
		/// <see cref="GalnoRas.Search.Index.Delete(string[], string)" /> method call.
		/// </summary>
		public PathDeleteResult[] ItemResults { get; private set; }

		/// <summary>
		/// Gets total number of processed folders including successful deletions
		/// and deletions finished with an error.
		/// </summary>
		public int TotalCount { get; private set; }

		/// <summary>
		/// Gets number of successful deletions.
		/// </summary>
		public int SuccessCount { get; private set; }

		/// <summary>
		/// Gets number of deletions finished with an error.
		/// </summary>
		public int FailedCount { get; private set; }

		/// <summary>
		/// Gets array of errors.
		/// </summary>
		public string[] Errors { get; private set; } = null;
	}
}
