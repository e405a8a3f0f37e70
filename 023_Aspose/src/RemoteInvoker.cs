/*
 * Each method builds no result itself: it asks ResourceHost.GetInvoker() for an object, passes it
 * the stream from ResourceHost.GetResourceStream(), a string key and an argument array, and casts
 * whatever comes back.
 */
using System.Reflection;

#pragma warning disable 0067
 
internal sealed class RemoteInvoker {

	internal Host handler;

	// Constructors
	public RemoteInvoker () {
	}
	// Methods
	public void Notify (string first, string second) { ResourceHost.GetInvoker().mxt(ResourceHost.GetResourceStream(), "", new object[]{this, first, second}); }
	/// <summary>
	/// The unboxing cast throws InvalidCastException unless the returned object is a boxed decimal.
	/// </summary>
	public static decimal ReadLimit () { return ((decimal)ResourceHost.GetInvoker().d(ResourceHost.GetResourceStream(), "OT,4Vqtg-U", null)); }
	public static decimal ReadRate () { return ((decimal)ResourceHost.GetInvoker().d(ResourceHost.GetResourceStream(), "=T89sqtg-U", null)); }
	/// <summary>
	/// GetCallingAssembly is evaluated here, so the invoker receives the assembly that called
	/// Equals, not this one.
	/// </summary>
	public override bool Equals (object obj) { return (bool)ResourceHost.GetInvoker().d(ResourceHost.GetResourceStream(), "Z2X_\"qtg-W", new object[]{this, obj}, null, null, new object[]{Assembly.GetCallingAssembly()}); }
	/// <summary>
	/// The instance, policy and assembly are passed in that order; the bool cast throws if the
	/// result is null or not a bool.
	/// </summary>
	internal bool IsAllowedFor (Policy policy, Assembly assembly) { return (bool)ResourceHost.GetInvoker().d(ResourceHost.GetResourceStream(), "", new object[]{this, policy, assembly}); }
	private bool IsAllowed (Assembly assembly) { return (bool)ResourceHost.GetInvoker().d(ResourceHost.GetResourceStream(), "", new object[]{this, assembly}); }

}
