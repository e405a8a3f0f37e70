/*
 * Yields the value of each public instance field declared directly on FieldValueHost, cast to
 * FieldItem.
 */
using System.Collections.Generic;
using System.Reflection;

internal sealed class FieldValueHost
{
	/// <summary>
	/// Значения открытых полей.
	/// </summary>
	public System.Collections.Generic.IEnumerable<FieldItem> FieldValues
	{ 
		get
		{
			// DeclaredOnly excludes inherited fields, and reflection does not guarantee
			// declaration order.
			foreach (var item in typeof(FieldValueHost).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				yield return (FieldItem)item.GetValue(this);
			}
		}
	}
}
