using System.IO;

namespace Aspose.PSD.Sources
{
	/// <summary>
	/// File source with onformation whether it is temporal or not
	/// </summary>
	public abstract class FileSource : Source
	{
		#region Properties
		/// <summary>
		/// Gets whether source is temporal or not
		/// </summary>
		public abstract bool IsTemporal
		{ get;}
		#endregion
	}
}
