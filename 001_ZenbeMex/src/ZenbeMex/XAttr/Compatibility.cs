using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using ZenbeMex.XAttr;
using StringBuilder = System.Text.StringBuilder;
namespace ZenbeMex.XAttr
{
	/// <summary>
	/// Specifies names for a method or property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	internal sealed class MemberNamesAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MemberNamesAttribute" /> class.
		/// </summary>
		/// <param name="names">Array of the names</param>
		public MemberNamesAttribute(params string[] names)
		{
			// The array is stored as passed, not copied; a call with no arguments stores an empty
			// array, and an explicit null stores null.
			this.SetNames(names);
		}

		/// <summary>
		/// Returns array of the names.
		/// </summary>
		/// <returns>Array of the names.</returns>
		public string[] GetNames()
		{
			// Returns the stored array itself, so changes made by a caller are seen by every later
			// read of this attribute instance.
			return this.names;
		}

		private void SetNames(string[] names)
		{
			this.names = names;
		}

		/// <summary>
		/// Hidden from the debugger view; the values are still reachable through GetNames.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string[] names;
	}
	/// <summary>
	/// Indicates that an output parameter was already assigned before the method returned.
	/// This class cannot be inherited.
	/// </summary>
	/// <remarks>
	/// When ZenbeMex decompiles .NET methods that use output parameters it marks these parameters with this attribute to allow their conversion in Java.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
	[ComVisible(false)]
	public sealed class sCp : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="sCp" /> class.
		/// </summary>
		public sCp()
		{
		}
	}
	/// <summary>
	/// Specifies that class should be interface.
	/// 
	/// When ZenbeMex decompiles .NET class with type parameters encoded as interfaces it marks these classes with this attribute to allow their conversion in Java.
	/// </summary>
	/// <remarks>Names of types that have implements <see cref="InterfaceAttribute" /> attribute start with "I" prefix.</remarks>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	internal sealed class InterfaceAttribute : Attribute
	{
		/// <summary>
		/// Carries no data; only its presence on a class or struct matters.
		/// </summary>
		public InterfaceAttribute()
		{
		}
	}
	/// <summary>
	/// Specifies that extensible method should not have overloads in Java.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	internal sealed class NoOverloadsAttribute : Attribute
	{
		/// <summary>
		/// Carries no data; only its presence on a method or property matters.
		/// </summary>
		public NoOverloadsAttribute()
		{
		}
	}
	/// <summary>
	/// Indicates that a value should be inverted.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class InvertValueAttribute : Attribute
	{
		/// <summary>
		/// The argument is accepted but never stored, so the attribute reads the same whether it is
		/// given true or false.
		/// </summary>
		public InvertValueAttribute(bool invert = true)
		{
		}
	}
	/// <summary>
	/// Indicates that a ICollection should be convert to Java Collection type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class JavaCollectionAttribute : Attribute
	{
		/// <summary>
		/// Carries no data; only its presence on a class matters.
		/// </summary>
		public JavaCollectionAttribute()
		{
		}
	}
	/// <summary>
	/// Indicates that a value should be inverted and ToString() method on attribute target should be invoked.
	/// </summary>
	[AttributeUsage(AttributeTargets.Struct)]
	internal sealed class InvertValueToStringAttribute : Attribute
	{
		/// <summary>
		/// Carries no data; unlike InvertValueAttribute it takes no flag and applies only to
		/// structs.
		/// </summary>
		public InvertValueToStringAttribute()
		{
		}
	}
	/// <summary>
	/// Indicates that set of types each implement SimpleVariant interface in ZenbeMex for .NET
	/// should be converted to its counterpart set of variants types enum. Type itself is filtered out.
	/// </summary>
	/// <example>
	/// Types implementing SimpleVariant in ZenbeMex for .NET:
	/// 
	/// Variant\MarkedLiteral\CData
	/// Variant\MarkedLiteral\Comment
	/// Variant\MarkedLiteral\Sdt
	/// 
	/// Translates to counterpart set in Java,
	/// 
	/// NodeType.MARKED_LITERAL.CDATA
	/// NodeType.MARKED_LITERAL.COMMENT
	/// NodeType.MARKED_LITERAL.SDT
	/// </example>
	[AttributeUsage(AttributeTargets.Struct)]
	internal sealed class VariantSetAttribute : Attribute
	{
		/// <summary>
		/// Carries no data; only its presence on a struct matters.
		/// </summary>
		public VariantSetAttribute()
		{
		}
	}
	/// <summary>
	/// Indicates that the constructor requires decorator transformations.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor)]
	internal sealed class DecoratorAttribute : Attribute
	{
		/// <summary>
		/// Carries no data; only its presence on a constructor matters.
		/// </summary>
		public DecoratorAttribute()
		{
		}
	}
	/// <summary>
	/// Indicates that the method requires rename for equals overloads.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	internal sealed class RenameAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RenameAttribute" /> class.
		/// </summary>
		/// <param name="names">Array of the names</param>
		public RenameAttribute(params string[] names)
		{
			// AllowMultiple is set, so one method can carry several instances, each keeping its
			// own array exactly as passed.
			this.SetNames(names);
		}

		/// <summary>
		/// Returns array of the names.
		/// </summary>
		/// <returns>Array of the names.</returns>
		public string[] GetNames()
		{
			// Returns the stored array itself, not a copy, so callers should not change it.
			return this.names;
		}

		private void SetNames(string[] names)
		{
			this.names = names;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string[] names;
	}
	/// <summary>
	/// Indicates that there is no match for one attribute. This class cannot be inherited.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	internal sealed class NoMatchAttribute : Attribute
	{
		/// <summary>
		/// Carries no data; only its presence on a class or struct matters.
		/// </summary>
		public NoMatchAttribute()
		{
		}
	}
	/// <summary>
	/// Indicates that parameter has a nullable flag.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	internal sealed class NullableAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NullableAttribute" /> class.
		/// </summary>
		/// <param name="state">Target nullable state</param>
		public NullableAttribute(ICp state)
		{
			// The state is stored unchanged; no check is made on its value.
			this.SetState(state);
		}

		/// <summary>
		/// Returns Target nullable state.
		/// </summary>
		/// <returns>Target nullable state.</returns>
		public ICp GetState()
		{
			return this.state;
		}

		private void SetState(ICp state)
		{
			this.state = state;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICp state;
	}
	/// <summary>
	/// Indicates that an identifier should not be renamed.
	/// When applied to classes it prevents renaming its name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	[ComVisible(false)]
	public sealed class QCp : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QCp" /> class.
		/// </summary>
		/// <param name="d">String with reason</param>
		public QCp(string d)
		{
			// The reason is stored as given; null or empty text is accepted and later returned by
			// c unchanged.
			this.SetReason(d);
		}

		/// <summary>
		/// Returns string with reason.
		/// </summary>
		/// <returns>String with reason.</returns>
		public string c()
		{
			return this.reason;
		}

		private void SetReason(string reason)
		{
			this.reason = reason;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string reason;
	}
	/// <summary>
	/// Indicates that relevant type is not used in ZenbeMex for .NET.
	/// This attribute used to prevent conversion time errors for unsupported types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
	[ComVisible(false)]
	public sealed class fCp : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="fCp" /> class.
		/// </summary>
		/// <param name="d">String with reason.</param>
		public fCp(string d)
		{
			// The reason is stored as given; null or empty text is accepted. AllowMultiple lets a
			// type carry several reasons, one per instance.
			this.SetReason(d);
		}

		/// <summary>
		/// Returns string with reason.
		/// </summary>
		/// <returns>String with reason.</returns>
		public string c()
		{
			return this.reason;
		}

		private void SetReason(string reason)
		{
			this.reason = reason;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string reason;
	}
}
