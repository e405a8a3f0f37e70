/*
 * Delegate type for process-progress handlers, which receive the Signature object and a
 * ProcessProgressEventArgs instance.
 */
using GalnoRas.Signature.Domain;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using compilerservices = System.Runtime.CompilerServices;

namespace GalnoRas.Signature
{
    [ComVisible(false)]
	public delegate void ProcessProgressEventHandler(Signature signature, ProcessProgressEventArgs args);
}
