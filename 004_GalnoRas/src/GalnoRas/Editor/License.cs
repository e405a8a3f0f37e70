using System.IO;

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace GalnoRas.Editor
{	
	/// <summary>
/// <para>
/// Provides licensing for the GalnoRas.Total library and integrated software
/// products, if any.
/// </para>
/// </summary>
[ComVisible( false )]public class License
{	[DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly LicenseState3 licenseState = LicenseState3.DefaultResources;
	
	/// <summary>
/// <para> Temporarily loads an XML license from a specified stream.
/// </para>
/// </summary>
/// <param name="licenseStream">
/// <para> A stream to load an XML license from.  </para>
/// </param>
/// <exception cref="T:System.ArgumentNullException">
/// <para> If <c>licenseStream</c> is null.  </para>
/// </exception>
/// <exception cref="T:System.ArgumentException">
/// <para> If specified stream contains
/// an invalid license XML or <c>licenseStream</c> is an empty stream.  </para>
/// </exception>
public void SetLicense(Stream licenseStream){licenseState.ReportElement(new StreamSource(licenseStream), ProductInfo2.Instance());}
	
	/// <summary>
/// <para>Temporarily loads an XML license from a specified file path.</para>
/// </summary>
/// <param name="licensePath">
/// <para>A path to a license file.</para>
/// </param>
/// <exception cref="T:System.IO.FileNotFoundException">
/// <para>If the specified license file does not exist.  </para>
/// </exception>
/// <exception cref="T:System.ArgumentException">
/// <para>If the license file content is not
/// a valid XML document.</para>
/// </exception>
public void SetLicense( string licensePath ){licenseState.ReportMessage( licensePath, ProductInfo2.Instance() );}}}
