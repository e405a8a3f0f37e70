/*
 * Models a font-family value as one of two kinds: one of three keyword instances held in static
 * fields and marked by a nonzero state byte, or state 0 with an ordered list of family names plus
 * an optional generic family. Parse splits input on commas outside quotes into names, then moves
 * the last name into the generic family when GenericFamily.brvo gives it a value other than
 * brvq(). FormatFamilyNames quotes and joins the names. Revision and both serializer overloads
 * build their text from those same pieces. Equality compares state, generic family and names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

internal sealed partial class FontFamily3 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<FontFamily3>
{
		public const string Name = "font-family";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly byte state;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly List<string> familyNames;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private GenericFamily genericFamily;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static readonly FontFamily3 Inherit = new FontFamily3((byte)1);

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static readonly FontFamily3 Initial = new FontFamily3((byte)2);

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static readonly FontFamily3 Unset = new FontFamily3((byte)3);

		public FontFamily3()
		{
			this.state = 0;
			this.familyNames = new List<string>();
			this.genericFamily = GenericFamily.brvq();
		}

		/// <summary>
		/// Stores the name as given, without the trimming AddFontName applies; names that
		/// IsWhiteSpaceOnly rejects throw.
		/// </summary>
		public FontFamily3(string oneFontName, GenericFamily family) : this()
		{
			if (TextDirectionHelper.IsWhiteSpaceOnly(oneFontName))
			{
				throw new ArgumentException("Font name is invalid", "oneFontName");
			}
			this.familyNames.Add(oneFontName);
			this.genericFamily = family;
		}

		/// <summary>
		/// Used by the three static keyword instances; it leaves familyNames null and genericFamily
		/// at its default.
		/// </summary>
		private FontFamily3(byte kind)
		{
			this.state = kind;
		}

		public string Version()
		{
			return "font-family";
		}

		public bool IsDeprecated()
		{
			return true;
		}

		public ValueKind Origin()
		{
			return default(ValueKind);
		}

		/// <summary>
		/// True only for a list-based value with no names and a generic family equal to brvq(),
		/// such as a fresh FontFamily3().
		/// </summary>
		public bool HashKey()
		{
			return this.state == 0 && this.genericFamily == GenericFamily.brvq() && CollectionExtensions.IsNullOrEmpty(this.familyNames);
		}

		public bool IsStable()
		{
			// True for the inherit, initial and unset instances, so GetFamilyNames and
			// GetValueText throw for them.
			return this.state >= 1 && this.state <= 3;
		}

		private string FormatFamilyNames(QuoteType2 quote)
		{
			string value;
			StringBuilder stringBuilder = new StringBuilder();
			if (!CollectionExtensions.IsNullOrEmpty(this.familyNames))
			{
				foreach (string familyName in this.familyNames)
				{
					value = familyName;
					// A name is quoted if brvo maps it to something other than brvq(), or if any
					// character is not a letter or digit. For example, Times New Roman is quoted
					// for its spaces, while Arial stays bare unless brvo matches it.
					bool flag = GenericFamily.brvo(value) != GenericFamily.brvq();
					bool flag2 = !flag;
					if (flag2)
					{
						string text = value;
						int num = 0;
						while (num < text.Length)
						{
							char c = text[num];
							if (!Char.IsLetterOrDigit(c))
							{
								flag = true;
								break;
							}
							num++;
						}
					}
					if (flag)
					{
						// The enum is cast straight to char, so its numeric value is the quote
						// character; each entry ends with a two-character separator.
						stringBuilder.Append(string.Format("{0}{1}{0}, ", (char)quote, value));
					}
					else
					{
						stringBuilder.Append(value + ", ");
					}
				}
				// Passes 2, the length of the ", " that every entry appended.
				StringBuilderUtils2.cgma(stringBuilder, 2);
			}
			return stringBuilder.ToString();
		}

		public int Count()
		{
			return CollectionExtensions.IsNullOrEmpty(this.familyNames) ? 0 : this.familyNames.Count;
		}

		public List<string> GetFamilyNames()
		{
			if (this.IsStable())
			{
				throw new InvalidOperationException("This font-family instance is in Global state");
			}
			return this.familyNames;
		}

		public string GetValueText()
		{
			if (this.IsStable())
			{
				throw new InvalidOperationException("This font-family instance is in Global state");
			}
			return this.FormatFamilyNames(QuoteType2.DoubleQuote);
		}

		public void AddFontName(string fontName)
		{
			if (TextDirectionHelper.IsWhiteSpaceOnly(fontName))
			{
				throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Font name"), "fontName");
			}
			// Strips whitespace, then surrounding ' or " characters, then whitespace again, so "
			// ' Arial ' " becomes Arial.
			this.familyNames.Add(fontName.Trim().Trim(new char[]
			{
				'\'',
				'"'
			}).Trim());
		}

		public GenericFamily GetGenericFamily()
		{
			return this.genericFamily;
		}

		public void SetGenericFamily(GenericFamily family)
		{
			this.genericFamily = family;
		}

		public string Revision()
		{
			switch (this.state)
			{
			case 0:
			{
				// GetValueText always uses double quotes, whereas the serializer takes the quote
				// style from options.biso().
				string text = this.GetValueText();
				bool flag = this.genericFamily == GenericFamily.brvq();
				if (flag)
				{
					return text;
				}
				bool flag2 = !string.IsNullOrEmpty(text);
				if (flag2)
				{
					text += ", ";
				}
				text += this.genericFamily.brvp();
				return text;
			}
			case 1:
				return "inherit";
			case 2:
				return "initial";
			case 3:
				return "unset";
			}
			// Reached only when state is outside 0 to 3.
			throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.state));
		}

		public string __n8d0bb5cffad157a9be152011(FormatOptions options)
		{
			StringBuilder stringBuilder = new StringBuilder();
			using (StringWriter stringWriter = new StringWriter(stringBuilder))
			{
				this.__n8d0bb5cffad157a9be152011(options, stringWriter);
			}
			return stringBuilder.ToString();
		}

		public void __n8d0bb5cffad157a9be152011(FormatOptions options, TextWriter writer)
		{
			// When bisp() is true, the declaration is preceded by a tab and followed by a line
			// break after the "; ".
			if (options.bisp())
			{
				writer.Write('\t');
			}
			writer.Write("font-family");
			writer.Write(": ");
			// Keyword instances have no name list, so their keyword text from Revision is written
			// instead.
			bool flag = this.IsStable();
			if (flag)
			{
				writer.Write(this.Revision());
			}
			else
			{
				string text = this.FormatFamilyNames(options.biso());
				writer.Write(text);
				bool flag2 = this.genericFamily != GenericFamily.brvq();
				if (flag2)
				{
					bool flag3 = !string.IsNullOrEmpty(text);
					if (flag3)
					{
						writer.Write(", ");
					}
					writer.Write(this.genericFamily.brvp());
				}
			}
			writer.Write("; ");
			bool flag4 = options.bisp();
			if (flag4)
			{
				writer.WriteLine();
			}
		}

		public static FontFamily3 Parse(string input)
		{
			bool flag = TextDirectionHelper.IsWhiteSpaceOnly(input);
			if (flag)
			{
				throw new ArgumentException("Input string cannot be NULL, empty or whitespace", "input");
			}
			FontFamily3 fontFamily = new FontFamily3();
			// The rented builder collects the characters of the current name between separators.
			StringBuilder stringBuilder = StringBuilderPool2.Rent();
			bool flag2 = false;
			foreach (char c in input)
			{
				// Either quote character toggles the in-quotes flag, whichever one opened it; a
				// closing quote adds the collected text as a name at once.
				bool flag3 = c == '"' || c == '\'';
				if (flag3)
				{
					bool flag4 = !flag2;
					if (flag4)
					{
						flag2 = true;
					}
					else
					{
						flag2 = false;
						fontFamily.AddFontName(stringBuilder.ToString().Trim());
						StringBuilderUtils2.cgmb(stringBuilder);
					}
				}
				else
				{
					bool flag5 = c == ',';
					if (flag5)
					{
						// A comma inside quotes is part of the name; outside quotes it ends the
						// current name, which is added only when cgma returns false.
						bool flag6 = flag2;
						if (flag6)
						{
							stringBuilder.Append(c);
						}
						else
						{
							bool flag7 = !StringBuilderUtils2.cgma(stringBuilder);
							if (flag7)
							{
								fontFamily.AddFontName(stringBuilder.ToString().Trim());
							}
							StringBuilderUtils2.cgmb(stringBuilder);
						}
					}
					else
					{
						stringBuilder.Append(c);
					}
				}
			}
			// Text after the last comma or closing quote becomes the final name unless it is
			// whitespace only.
			bool flag8 = !TextDirectionHelper.IsWhiteSpaceOnly(stringBuilder.ToString());
			if (flag8)
			{
				fontFamily.AddFontName(stringBuilder.ToString().Trim());
			}
			StringBuilderPool2.Return(stringBuilder);
			// For the input "Arial", serif the names are Arial and serif; if brvo("serif") is not
			// brvq(), serif is removed from the list and becomes the generic family.
			GenericFamily family = GenericFamily.brvo(fontFamily.familyNames[fontFamily.familyNames.Count - 1]);
			bool flag9 = family != GenericFamily.brvq();
			if (flag9)
			{
				fontFamily.familyNames.RemoveAt(fontFamily.familyNames.Count - 1);
				fontFamily.SetGenericFamily(family);
			}
			return fontFamily;
		}

		private static bool AreEqual(FontFamily3 left, FontFamily3 right)
		{
			bool flag = object.ReferenceEquals(left, right);
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				bool flag2 = object.ReferenceEquals(right, null) || object.ReferenceEquals(left, null);
				if (flag2)
				{
					result = false;
				}
				else
				{
					// Two references to the same keyword instance match at the reference check;
					// otherwise state, generic family and the name lists compared by
					// ListHelper.ListsEqual must all match.
					result = (left.state == right.state && left.genericFamily.Equals(right.genericFamily) && ListHelper.ListsEqual(left.familyNames, right.familyNames));
				}
			}
			return result;
		}

		public bool Equals(FontFamily3 other)
		{
			return FontFamily3.AreEqual(this, other);
		}

		bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
		{
			// Routed through the object overload, so any IVersionedItem that is not a FontFamily3
			// compares unequal.
			return this.Equals((object)other);
		}

		public override bool Equals(object obj)
		{
			bool result;
			if (obj == null)
			{
				result = false;
			}
			else
			{
				FontFamily3 other = obj as FontFamily3;
				bool flag = other == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					result = FontFamily3.AreEqual(this, other);
				}
			}
			return result;
		}

		public static bool operator ==(FontFamily3 left, FontFamily3 right)
		{
			return FontFamily3.AreEqual(left, right);
		}

		public static bool operator !=(FontFamily3 left, FontFamily3 right)
		{
			return !FontFamily3.AreEqual(left, right);
		}

		public partial struct GenericFamily : IEquatable<GenericFamily>
		{
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private readonly byte value;

			private GenericFamily(byte value)
			{
				this.value = value;
			}

			public override string ToString()
			{
				// Returns brvp(), the same text Revision and the serializer append after the
				// names.
				return this.brvp();
			}

			public bool Equals(GenericFamily other)
			{
				return this.value == other.value;
			}

			public override bool Equals(object obj)
			{
				bool result;
				if (obj == null)
				{
					result = false;
				}
				else
				{
					object other = obj;
					bool flag = other is GenericFamily;
					if (flag)
					{
						result = this.Equals((GenericFamily)obj);
					}
					else
					{
						result = false;
					}
				}
				return result;
			}

			public override int GetHashCode()
			{
				return this.value.GetHashCode();
			}

			public static bool operator ==(GenericFamily left, GenericFamily right)
			{
				return left.Equals(right);
			}

			public static bool operator !=(GenericFamily left, GenericFamily right)
			{
				return !left.Equals(right);
			}
		}
	}
