/*
 * Defines a closed set of values, each a shared static instance built from a fixed lowercase
 * string that is handed to the base class. Callers use these instances instead of building their
 * own, and the debugger attribute keeps each static field out of debugger variable views.
 */
using System.Diagnostics;

internal sealed class MailHeaderKind : HtmlDataAttribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MailHeaderKind Address = new MailHeaderKind("address");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MailHeaderKind AddressFrom = new MailHeaderKind("address-from");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MailHeaderKind AddressTo = new MailHeaderKind("address-to");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MailHeaderKind AddressCc = new MailHeaderKind("address-cc");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MailHeaderKind AddressBcc = new MailHeaderKind("address-bcc");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MailHeaderKind Attachment = new MailHeaderKind("attachment");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MailHeaderKind Content = new MailHeaderKind("content");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MailHeaderKind Title = new MailHeaderKind("title");

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MailHeaderKind Root = new MailHeaderKind("root");

	/// <summary>
	/// Private, so the nine static fields above are the only instances that can exist; a new kind
	/// needs a new field here with its string.
	/// </summary>
	private MailHeaderKind(string value)
		: base(value)
	{
	}
}
