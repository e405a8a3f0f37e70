/*
 * Base raw package that builds a property only for names its descriptor table knows.
 */
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw
{
	/// <summary>
	/// RawPackage.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class RawPackage : CustomPackage
	{
		#region Methods
		internal override MetadataProperty CreateProperty(string name, PropertyValue value)
		{
			// Unknown names give null, not an exception, so callers must check the result.
			return GetDescriptors().ContainsKey(name) ? new MetadataProperty(name, value, GetDescriptors()[name]) : null;
		}
		#endregion
	}
}
