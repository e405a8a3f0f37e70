/*
 * Serves an FB2 file's metadata as a single Fb2 package, read from the content stream by a reader
 * registered in the constructor and fetched by key in the Fb2Package getter.
 */
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Ebook
{
    /// <summary>
    /// Represents Fb2 root metadata package.
    /// </summary>
    [ComVisible(false)]
    public class Fb2RootPackage : RootMetadataPackage
    {
		internal Fb2RootPackage(Stream stream) : base(stream)
        {
			AddPropertyFactory("Fb2", () => ReadFb2(), true);
        }
		
		/// <summary>
		/// Gets Fb2 package information.
		/// </summary>
		public Formats.Fb2.Fb2Package Fb2Package
        {
			get { return GetValue("Fb2").ToClass<Formats.Fb2.Fb2Package>(); }
        }
		
		internal override void SaveData(Stream stream)
		{
		}

		internal override FileTypePackage GetFileTypePackage()
        {
			// Reports the format together with the application/fb2 media type and the extension
			// from GetFileExtension.
			return new FileTypePackage(FileFormat.Fb2, "application/fb2", GetFileExtension());
		}

		Formats.Fb2.Fb2Package ReadFb2()
        {
			var serializer = new Fb2PackageReader(GetContentStream());
			var result = serializer.Deserialize();
			return result;
		}
	}
}
