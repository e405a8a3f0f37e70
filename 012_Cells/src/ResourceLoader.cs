using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

internal sealed class ResourceLoader
{
	internal static byte[] ReadResourceBytes()
	{
		byte[] result = null;
		using (Stream stream = DiagnosticsHelper.GetResourceStream(StringPool.Lookup(-187858205)))
		{
			result = StreamHelper.ReadStreamBytes(stream, false);
		}
		return result;
	}
	internal static Stream OpenResourceStream()
	{
		return ResourceLoader.GetResourceStream(StringPool.Lookup(-187858238));
	}
	internal static byte[][] ReadResourcePair(string firstEntry, string secondEntry)
	{
		Package package = Package.Load(ResourceLoader.GetResourceStream(StringPool.Lookup(-187858268)));
		byte[][] array = new byte[2][];
		if (firstEntry != null)
		{
			array[0] = Compressor.ReadEntry(package, firstEntry, false);
		}
		if (secondEntry != null)
		{
			array[1] = Compressor.ReadEntry(package, secondEntry, false);
		}
		return array;
	}
	internal static byte[] ReadCompressedResource()
	{
		return StreamHelper.ReadStreamBytes(ResourceLoader.GetResourceStream(StringPool.Lookup(-187858303)), true);
	}
	internal static byte[] ReadPackedResource()
	{
		return StreamHelper.ReadStreamBytes(ResourceLoader.GetResourceStream(StringPool.Lookup(-187857568)), true);
	}
	internal static byte[] ReadPlainResource()
	{
		byte[] result = null;
		using (Stream stream = DiagnosticsHelper.GetResourceStream(StringPool.Lookup(-187857594)))
		{
			result = StreamHelper.ReadStreamBytes(stream, false);
		}
		return result;
	}
	internal static byte[] ReadRawResource()
	{
		byte[] result = null;
		using (Stream stream = DiagnosticsHelper.GetResourceStream(StringPool.Lookup(-187857630)))
		{
			result = StreamHelper.ReadStreamBytes(stream, false);
		}
		return result;
	}
	internal static byte[] ReadPackedBlob()
	{
		return StreamHelper.ReadStreamBytes(ResourceLoader.GetResourceStream(StringPool.Lookup(-187857642)), true);
	}
	internal static byte[] ReadNamedResource(string entryName)
	{
		byte[] result = null;
		using (Package package = Package.Load(DiagnosticsHelper.GetResourceStream(StringPool.Lookup(-187857458))))
		{
			result = Compressor.ReadEntry(package, entryName, false);
		}
		return result;
	}
	internal static Stream GetResourceStream(string resourceName)
	{
		return System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
	}
	public static Stream OpenResourceByName(string resourceName)
	{
		return System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
	}
	internal static Stream DownloadToStream(string url)
	{
		try
		{
			if (url.Substring(0, 5).ToLower(CultureInfo.InvariantCulture) == StringPool.Lookup(-187857490))
			{
				System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
				System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls11;
				System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12;
			}
			System.Net.WebResponse response = System.Net.WebRequest.Create(url).GetResponse();
			MemoryStream memoryStream = new MemoryStream();
			using (Stream responseStream = response.GetResponseStream())
			{
				StreamHelper.CopyStreamTo(responseStream, memoryStream);
			}
			memoryStream.Position = 0L;
			response.Close();
			return memoryStream;
		}
		catch
		{
		}
		return null;
	}
}
