/*
 * Attribute that holds per-method metadata: an id fixed at construction, plus a settable
 * description, hFG status, Type and flag; AllowMultiple false allows one per method, and Inherited
 * false keeps it off overrides.
 */
using System;
using System.Diagnostics;
namespace a
{
	/// <exclude />
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
	internal sealed class DFG : Attribute
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string id;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string description;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private hFG status;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Type previousPropertySignature;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool previousPropertyIsMandatory;

		public DFG(string id)
		{
			// id is readonly, so b always returns the value given to the constructor.
			this.id = id;
		}

		public string b()
		{
			return id;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string M
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public hFG T
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public Type K
		{
			get
			{
				return previousPropertySignature;
			}
			set
			{
				previousPropertySignature = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool I
		{
			get
			{
				return previousPropertyIsMandatory;
			}
			set
			{
				previousPropertyIsMandatory = value;
			}
		}
	}
}
