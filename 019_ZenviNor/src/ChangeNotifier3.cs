/*
 * Base type whose NotifyChanged hook does nothing unless overridden.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

internal abstract class ChangeNotifier3 : KindedBase
{
	internal virtual void NotifyChanged(object value)
	{
	}
}
