/*
 * Delegate type for process-complete handlers, which receive the Signature object and a
 * ProcessCompleteEventArgs instance.
 */
using GalnoRas.Signature.Domain;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using compilerservices = System.Runtime.CompilerServices;

namespace GalnoRas.Signature
{
    [ComVisible(false)]
	public delegate void ProcessCompleteEventHandler(Signature signature, ProcessCompleteEventArgs args);
}
