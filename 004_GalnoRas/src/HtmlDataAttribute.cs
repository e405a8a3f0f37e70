/*
 * Base for HTML data attributes: the constructor prefixes the name with "data-", subclasses set
 * the value through the SetValue overloads, and the object renders itself as name, equals sign and
 * quoted value. Equality and hashing use name and value, ordering uses the value alone, and
 * Enumerate collects the instances a subclass exposes as public static fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using ZenbeMex;
using GalnoRas.Editor.HtmlCss.Serialization;

	internal abstract class HtmlDataAttribute : IEquatableCssValue, ICssValue, global::System.IEquatable<IEquatableCssValue>, IComparable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string value;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string name;

		/// <summary>
		/// For example, name "id" is stored as "data-id"; the value is kept as passed.
		/// </summary>
		protected HtmlDataAttribute(string name, string value)
		{
			this.value = value;
			this.name = "data-" + name;
		}

		[SpecialName]
		public string GetValueText()
		{
			return this.name;
		}

		[SpecialName]
		public string __n3986650ff5624796dec5124f()
		{
			return this.value;
		}

		protected HtmlDataAttribute SetValue(int value)
		{
			this.value = value.ToString();
			return this;
		}

		protected HtmlDataAttribute SetValue(string value)
		{
			this.value = value;
			return this;
		}

		protected HtmlDataAttribute SetValue(float value)
		{
			this.value = HtmlDataAttribute.ToPixelString(value);
			return this;
		}

		/// <summary>
		/// A null node yields null; otherwise the node's context is asked, through bebh, for the
		/// entry matching this attribute's prefixed name.
		/// </summary>
		internal IEquatableCssValue ResolveNode(ElementNode4 node)
		{
			if (node == null)
			{
				return null;
			}
			return node.GetContext().bebh(this.GetValueText());
		}

		internal string ResolveValue(ElementNode4 node)
		{
			if (node == null)
			{
				return null;
			}
			return node.GetContext().bebh(this.GetValueText()).__n3986650ff5624796dec5124f();
		}

		/// <summary>
		/// The same quote character is written on both sides, e.g. name "data-id", value "7" and a
		/// double quote give data-id = "7".
		/// </summary>
		public string ToCssString(IStringAttributes attributes)
		{
			return $"{this.GetValueText()} = {(char)attributes.GetOpeningQuote()}{this.__n3986650ff5624796dec5124f()}{(char)attributes.GetOpeningQuote()}";
		}

		public void WriteCss(IStringAttributes attributes, TextWriter writer)
		{
			writer.Write(this.ToCssString(attributes));
		}

		/// <summary>
		/// Ordinal comparison of values only, so "B" sorts before "a"; other must be a
		/// HtmlDataAttribute.
		/// </summary>
		public int CompareTo(object other)
		{
			return string.Compare(this.__n3986650ff5624796dec5124f(), ((HtmlDataAttribute)other).__n3986650ff5624796dec5124f(), StringComparison.Ordinal);
		}

		/// <summary>
		/// Requires the exact same runtime type, so instances of two different subclasses never
		/// compare equal even with matching name and value.
		/// </summary>
		public override bool Equals(object other)
		{
			if (other == null)
			{
				return false;
			}
			if ((object)this == other)
			{
				return true;
			}
			if (other.GetType() == this.GetType())
			{
				return this.ValueEquals((HtmlDataAttribute)other);
			}
			return false;
		}

		protected bool ValueEquals(HtmlDataAttribute other)
		{
			if (this.value == other.value && this.name == other.name && this.GetValueText() == other.GetValueText())
			{
				return this.__n3986650ff5624796dec5124f() == other.__n3986650ff5624796dec5124f();
			}
			return false;
		}

		public bool Equals(IEquatableCssValue other)
		{
			bool result = this.Equals((object)other);
			return result;
		}

		public override int GetHashCode()
		{
			int num = ((this.name != null) ? ((this.name.GetHashCode() * 397) ^ ((name != null) ? name.GetHashCode() : 0)) : 0);
			int hashCode = this.GetValueText().GetHashCode();
			return ((num * 397 ^ hashCode) * 397) ^ (__n3986650ff5624796dec5124f() != null ? __n3986650ff5624796dec5124f().GetHashCode() : 0);
		}

		public override string ToString()
		{
			var settings = new HtmlSerializerSettings();
			settings.bdrq(QuoteType.DoubleQuote);
			return this.ToCssString(settings);
		}

		/// <summary>
		/// Formats with "0.0" under the current culture, e.g. a pixel result of 12.345 becomes
		/// "12.3".
		/// </summary>
		private static string ToPixelString(float points)
		{
			return ConvertUtil.PointToPixel((double)points, 92d).ToString("0.0");
		}

		/// <summary>
		/// Yields each public static field declared on T itself that holds a T, skipping nulls and
		/// other types; new T() is ignored for static fields, and the work runs lazily.
		/// </summary>
		internal static IEnumerable<T> Enumerate<T>() where T : HtmlDataAttribute, new()
		{
			FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
			foreach (FieldInfo fieldInfo in fields)
			{
				if (fieldInfo.GetValue(new T()) is T val)
				{
					yield return val;
				}
			}
		}
	}
