using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Xml.Serialization;
using System.Threading;
namespace GalnoRas.Parser
{
	///<summary>
	/// Licenses the apis
	///</summary>
	public sealed class License
	{		
		/// <summary>
		/// Each License instance creates and keeps its own loader.
		/// </summary>
		private readonly LicenseLoader2 licenseLoader;

		/// <summary>
		/// The static constructor runs once per application domain, before the first License is
		/// created or used.
		/// </summary>
		static License()
		{
			DocumentUtilities.ApplyLicenses();
		}
      
      ///<summary>
      ///Creates a new instance of the License class.
      ///</summary>	
		public License()
      {
			this.licenseLoader = new LicenseLoader2();
      }
	
      ///<summary>
      ///Licenses the product from local file
      ///</summary>
      ///<param name="filePath">GalnoRas License file name</param>
       public void SetLicense(string filePath)
      {
			// The instance itself is passed as the first argument, followed by the path.
			object[] args = new object[] { this, filePath };
			Dispatcher2 dispatcher = LicenseEngineProvider.GetDispatcher();
			dispatcher.Execute(LicenseEngineProvider.GetPayloadStream(), "_DX8.1GU[&", args);
      }
      ///<summary>
      ///Set a license from a stream object
      ///</summary>
      ///<param name="stream">Stream containing the license file</param>
       public void SetLicense(Stream stream)
      {
			// This uses the same argument layout as the file overload, with the stream in place of
			// the path.
			object[] args = new object[] { this, stream };
			Dispatcher2 dispatcher = LicenseEngineProvider.GetDispatcher();
			dispatcher.Execute(LicenseEngineProvider.GetPayloadStream(), ";)U9g1GU\\5", args);
      }
      /// <summary>
      /// This reads the whole response into memory. A 5 second timeout applies to each request, and
      /// failures from DownloadData propagate to the caller.
      /// </summary>
      internal static MemoryStream DownloadStream(string path)
      {
         MemoryStream licenseStream = null;
         using (WebClient client = new TimeoutWebClient(TimeSpan.FromSeconds(5)))
         {
               licenseStream = new MemoryStream(client.DownloadData(path));
         }
         return licenseStream;
      }
	  internal sealed class TimeoutWebClient : WebClient
		{
		 public TimeoutWebClient(TimeSpan timeout)
			{
					this.timeout = timeout;
			}
		 /// <summary>
		 /// The timeout is set only when the base class returns a request object, since a null
		 /// request is passed through unchanged.
		 /// </summary>
		 protected override WebRequest GetWebRequest(Uri address)
			{
				var request = base.GetWebRequest(address);
				if(request != null)
				request.Timeout = (int)timeout.TotalMilliseconds;
				return request;
			}
		  private readonly TimeSpan timeout;
     }
	}
}
