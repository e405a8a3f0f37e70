/*
 * Pairs two typed fields with a payload whose six named views all start at byte offset zero, so
 * one block of memory can be read as one, two or three native pointers. Writing through any view
 * overwrites the bytes that the others see, and the payload is as large as its largest view.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal struct LayoutBuffer
{
	/// <summary>
	/// Explicit layout with every field at FieldOffset(0) makes this a union: AsToken.Value,
	/// AsPointer.Value, AsMarker.Value, AsSpan.Start, AsTrio.First and AsBounds.Low all alias the
	/// same first pointer slot.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct PayloadUnion
	{
		[StructLayout(LayoutKind.Sequential)]
		public struct Pointer
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr Value;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct Token
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr Value;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct Marker
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr Value;
		}

		/// <summary>
		/// Trio and Bounds each span three pointers, 24 bytes in a 64-bit process, which sets the
		/// size of the union; Span covers only the first 16 of those bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct Trio
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr First;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr Second;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr Third;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct Bounds
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr Low;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr Middle;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr High;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct Span
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr Start;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr End;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[FieldOffset(0)]
		public Token AsToken;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[FieldOffset(0)]
		public Span AsSpan;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[FieldOffset(0)]
		public Trio AsTrio;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[FieldOffset(0)]
		public Bounds AsBounds;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[FieldOffset(0)]
		public Pointer AsPointer;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[FieldOffset(0)]
		public Marker AsMarker;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public jda Owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public gig State;

	/// <summary>
	/// For example, setting Payload.AsSpan.End to 5 and then reading Payload.AsTrio.Second or
	/// AsBounds.Middle yields 5, because all three sit in the second pointer slot.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public PayloadUnion Payload;
}
