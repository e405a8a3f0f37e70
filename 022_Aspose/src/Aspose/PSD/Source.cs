using System.Drawing;

namespace Aspose.PSD
{
	/// <summary>
	/// Image source
	/// </summary>
	public abstract class Source
	{
		#region Methods
		/// <summary>
		/// Makes all work for stream container creation
		/// </summary>
		/// <returns>Stream container</returns>
		public abstract StreamContainer GetStreamContainer();
		#endregion
	}
}
