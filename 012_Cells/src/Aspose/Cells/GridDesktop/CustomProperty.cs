using System.Collections;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Represents a custom property.
	/// </summary>
	public class CustomProperty
	{
		/// <summary>
		/// Represents property name.
		/// </summary>
		public string Name
		{
			get
			{
				return this.propertyName;
			}
			set
			{
				this.propertyName = value;
			}
		}
		/// <summary>
		/// Represents property value.
		/// </summary>
		public string StringValue
		{
			get
			{
				// Stored as object. An unset or null value stays null instead of becoming an empty
				// string.
				return this.propertyData == null ? null : this.propertyData.ToString();
			}
			set
			{
				this.propertyData = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private string propertyName;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private object propertyData;
	}

	/// <summary>
	/// Represents a custom property collection.
	/// </summary>
	public class CustomPropertyCollection : System.Collections.CollectionBase
	{

		/// <summary>
		/// Add a property
		/// </summary>
		/// <param name="name">Property name</param>
		/// <param name="value">Poperty value</param>
		/// <returns>The specified property index.</returns>
		public int Add(string name, string value)
		{

			// Names are compared with string equality, which is ordinal and case-sensitive, so
			// "Width" and "width" are separate entries. A match overwrites the value in place and
			// returns its existing index.
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Name == name)
				{
					this[i].StringValue = value;
					return i;
				}
			}

			// With no match the property is appended, so its index is the old Count. For example,
			// adding a new name to two entries returns 2.
			CustomProperty newCustomProperty = new CustomProperty();
			newCustomProperty.Name = name;
			newCustomProperty.StringValue = value;
			this.InnerList.Add(newCustomProperty);
			return this.InnerList.Count - 1;
		}
		/// <summary>
		/// Represents an instance of Custom Property.
		/// </summary>
		public CustomProperty this[int index]
		{
			get
			{
				return (CustomProperty)InnerList[index];
			}
		}

		/// <summary>
		/// Represents an instance of Custom Property.
		/// </summary>
		public CustomProperty this[string name]
		{
			get
			{
				// Linear search that returns the first match, or null when no name matches.
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].Name == name)
						return this[i];
				}
				return null;
			}
		}

	}
}
