using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace GalnoRas.Signature.Domain.Extensions
{
	/// <summary>
	/// Attribute class used for defining the property for a format.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
	[ComVisible(false)]
	public sealed class FormatAttribute : Attribute
	{
		/// <summary>
		/// Hidden from the debugger variable view; the PropertyName and PropertyFormat properties
		/// show the same values.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string propertyName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string propertyFormat;

		/// <summary>
		/// Initializes a new instance of the <see cref="FormatAttribute" /> class.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		public FormatAttribute(string propertyName)
		{
			PropertyName = propertyName;
			// Defaults to an empty string rather than null, so this constructor never leaves
			// PropertyFormat null.
			PropertyFormat = string.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormatAttribute" /> class.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="propertyFormat">The property format.</param>
		public FormatAttribute(string propertyName, string propertyFormat)
		{
			PropertyName = propertyName;
			// Passed through unchanged, so a null argument leaves PropertyFormat null.
			PropertyFormat = propertyFormat;
		}

		/// <summary>
		/// Gets or sets the name of the property.
		/// </summary>
		/// <value>The name of the property.</value>
		public string PropertyName
		{
			get
			{
				return propertyName;
			}
			set
			{
				propertyName = value;
			}
		}

		/// <summary>
		/// Gets or sets the property format.
		/// </summary>
		/// <value>The property format.</value>
		public string PropertyFormat
		{
			get
			{
				return propertyFormat;
			}
			set
			{
				propertyFormat = value;
			}
		}
	}
}
