/*
 * Reads WHIP font and line attributes from a DWF data stream into object models. DwfWhipFont
 * accepts either a single-byte binary form, where a bit mask selects which font options follow in
 * a fixed order, or an extended ASCII form, where each option starts with a name that is mapped to
 * an index. The line cap and join styles each parse one word into an enum value. DwfWhipLineStyle
 * reads nested options until a closing token, and DwfWhipLineWeight reads a number that is scaled
 * by a transform. Each ReadFrom calls the base reader first and sets IsMaterialized only after it
 * returns without throwing; ApplyState on line style and weight records the object in the reader's
 * header.
 */
using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service
{
	#region Fonts

	/// <summary>
	/// Represents a font attribute.
	/// </summary>
	/// <exclude/>
	[ComVisible(false)]
	public class DwfWhipFont : DwfWhipAttribute
	{
		#region Properties
		
		/// <summary>
		/// The name using the XML specification.
		/// </summary>
		public DwfWhipOptionFontName Name
		{
			get
			{
				return this.fontName;
			}

			set
			{
				this.fontName = value;
			}
		}

		/// <summary>
		/// The height of the font.
		/// </summary>
		public DwfWhipOptionFontHeight Height
		{
			get
			{
				return this.fontHeight;
			}

			set
			{
				this.fontHeight = value;
			}
		}

		/// <summary>
		/// The orientation angle.
		/// </summary>
		public DwfWhipOptionFontRotation Rotation
		{
			get
			{
				return this.fontRotation;
			}

			set
			{
				this.fontRotation = value;
			}
		}

		/// <summary>
		/// The slant angle.
		/// </summary>
		public DwfWhipOptionFontOblique Oblique
		{
			get
			{
				return this.fontOblique;
			}

			set
			{
				this.fontOblique = value;
			}
		}

		/// <summary>
		/// The character set used in the Windows font library.
		/// </summary>
		public DwfWhipOptionFontCharSet CharSet
		{
			get
			{
				return this.charSet;
			}
		}

		/// <summary>
		/// The generic font family.
		/// </summary>
		public DwfWhipOptionFontFamily Family
		{
			get
			{
				return this.family;
			}
		}

		/// <summary>
		/// The text width scale.
		/// </summary>
		public DwfWhipOptionFontWidthScale WidthScale
		{
			get
			{
				return this.widthScale;
			}
		}

		/// <summary>
		/// Miscellaneous font specifications.
		/// </summary>
		public DwfWhipOptionFontFlags Flags
		{
			get
			{
				return this.flags;
			}
		}

		/// <summary>
		/// Font pitch attribute.
		/// </summary>
		public DwfWhipOptionPitch Pitch
		{
			get
			{
				return this.pitch;
			}
		}

		/// <summary>
		/// Font style attribute.
		/// </summary>
		public DwfWhipOptionFontStyle Style
		{
			get
			{
				return this.style;
			}
		}

		#endregion
		
		#region Members
		
		/// <summary>
		/// Each option stays null unless the stream supplied it, which is why ApplyState and
		/// ApplyTransform test for null before using Height and WidthScale.
		/// </summary>
		private DwfWhipOptionFontName fontName;
		private DwfWhipOptionFontHeight fontHeight;
		private DwfWhipOptionFontRotation fontRotation;
		private DwfWhipOptionFontOblique fontOblique;
		/// <summary>
		/// The options from here down have only public getters; they are filled through the
		/// internal setters while reading.
		/// </summary>
		private DwfWhipOptionFontCharSet charSet;
		private DwfWhipOptionFontFamily family;
		private DwfWhipOptionFontWidthScale widthScale;
		private DwfWhipOptionFontFlags flags;
		private DwfWhipOptionPitch pitch;
		private DwfWhipOptionFontStyle style;
		/// <summary>
		/// Holds the object read for mask bit 256 in binary form or option index 9 in ASCII form.
		/// </summary>
		private MaterializedWhipObject extension;

		/// <summary>
		/// The binary form is decoded only when the header's version number is at least this value.
		/// </summary>
		private static readonly int MinBinaryVersion = 31;

		internal void SetCharSet(DwfWhipOptionFontCharSet a)
		{
			this.charSet = a;
		}

		internal void SetFamily(DwfWhipOptionFontFamily a)
		{
			this.family = a;
		}

		internal void SetWidthScale(DwfWhipOptionFontWidthScale a)
		{
			this.widthScale = a;
		}

		internal void SetFlags(DwfWhipOptionFontFlags a)
		{
			this.flags = a;
		}

		internal void SetPitch(DwfWhipOptionPitch a)
		{
			this.pitch = a;
		}

		internal void SetStyle(DwfWhipOptionFontStyle a)
		{
			this.style = a;
		}

		internal MaterializedWhipObject GetExtension()
		{
			return this.extension;
		}

		internal void SetExtension(MaterializedWhipObject a)
		{
			this.extension = a;
		}
		
		#endregion

		/// <summary>
		/// The token kind chosen by the base reader decides the layout: SingleByte is read as a
		/// mask plus options, ExtendedAscii as named options, and any other kind throws.
		/// </summary>
		internal override void ReadFrom(WhipReader a, IWhipDataReader b)
		{
			base.ReadFrom(a, b);
			switch (a.GetTokenKind())
			{
				case ObjectKind.SingleByte:
				{
					// Below the minimum version no option bytes are read at all, but the font is
					// still marked materialized at the end.
					if (b.GetHeader().GetVersion().GetNumber() >= DwfWhipFont.MinBinaryVersion)
					{
						int n;
						NameToIndexMapper g;
						// The two bytes form a mask in which each set bit means one option
						// follows; the if-blocks must stay in ascending bit order because the
						// options are read one after another from b. For example, n = 33 (1 + 32)
						// reads Name and then Height, and leaves every other option null.
						n = ByteConverter3.ReadVariableInt(b.ReadBytes(2), false);
						// One mapper is created and passed to every option reader; nothing is read
						// into it in this branch.
						g = new NameToIndexMapper();
						if ((n & 1) != 0)
						{
							this.Name = new DwfWhipOptionFontName();
							this.Name.ReadFrom(g, b);
						}
						if ((n & 2) != 0)
						{
							this.SetCharSet(new DwfWhipOptionFontCharSet());
							this.CharSet.ReadFrom(g, b);
						}
						if ((n & 4) != 0)
						{
							this.SetPitch(new DwfWhipOptionPitch());
							this.Pitch.ReadFrom(g, b);
						}
						if ((n & 8) != 0)
						{
							this.SetFamily(new DwfWhipOptionFontFamily());
							this.Family.ReadFrom(g, b);
						}
						if ((n & 16) != 0)
						{
							this.SetStyle(new DwfWhipOptionFontStyle());
							this.Style.ReadFrom(g, b);
						}
						if ((n & 32) != 0)
						{
							this.Height = new DwfWhipOptionFontHeight();
							this.Height.ReadFrom(g, b);
						}
						if ((n & 64) != 0)
						{
							this.Rotation = new DwfWhipOptionFontRotation();
							this.Rotation.ReadFrom(g, b);
						}
						if ((n & 128) != 0)
						{
							this.SetWidthScale(new DwfWhipOptionFontWidthScale());
							this.WidthScale.ReadFrom(g, b);
						}
						if ((n & 256) != 0)
						{
							// Bit 256 is read through Materialize rather than ReadFrom.
							this.SetExtension(new MaterializedWhipObject());
							this.GetExtension().Materialize(g, b);
						}
						if ((n & 512) != 0)
						{
							this.Oblique = new DwfWhipOptionFontOblique();
							// The oblique option is read with ReadContent, unlike the other
							// options.
							this.Oblique.ReadContent(g, b);
						}
						if ((n & 1024) != 0)
						{
							this.SetFlags(new DwfWhipOptionFontFlags());
							this.Flags.ReadFrom(g, b);
						}
					}
					
					break;
				}

				case ObjectKind.ExtendedAscii:
				{
					NameToIndexMapper g;
					// The loop runs until end of data, a closing ')' or an index that has no case
					// below.
					bool i = true;
					while (i)
					{
						g = new NameToIndexMapper();
						// One byte is taken to check for the end; an empty read or ')' stops the
						// loop, and in that case the byte is not passed back.
						byte[] j = b.ReadBytes(1);
						if (j.Length == 0 || Convert.ToChar(j[0]) == ')')
						{
							i = false;
						}
						else
						{
							// Any other byte is passed back through WriteBytes before g reads the
							// option name, so the name is read from its first character.
							b.WriteBytes(j);
							g.ReadFrom(b, false);
							// Each matched index fills one option and continue moves straight to
							// the next option. A repeated index replaces the earlier option with a
							// newly read one.
							switch (g.GetIndex())
							{
								case 1:
								{
									this.Name = new DwfWhipOptionFontName();
									this.Name.ReadFrom(g, b);
								}
								continue;

								case 2:
								{
									this.SetCharSet(new DwfWhipOptionFontCharSet());
									this.CharSet.ReadFrom(g, b);
								}
								continue;

								case 3:
								{
									this.SetPitch(new DwfWhipOptionPitch());
									this.Pitch.ReadFrom(g, b);
								}
								continue;

								case 4:
								{
									this.SetFamily(new DwfWhipOptionFontFamily());
									this.Family.ReadFrom(g, b);
								}
								continue;

								case 5:
								{
									this.SetStyle(new DwfWhipOptionFontStyle());
									this.Style.ReadFrom(g, b);
								}
								continue;

								case 6:
								{
									this.Height = new DwfWhipOptionFontHeight();
									this.Height.ReadFrom(g, b);
								}
								continue;

								case 7:
								{
									this.Rotation = new DwfWhipOptionFontRotation();
									this.Rotation.ReadFrom(g, b);
								}
								continue;

								case 8:
								{
									this.SetWidthScale(new DwfWhipOptionFontWidthScale());
									this.WidthScale.ReadFrom(g, b);
								}
								continue;

								// Index 9 matches bit 256 and index 10 matches bit 512.
								case 9:
								{
									this.SetExtension(new MaterializedWhipObject());
									this.GetExtension().Materialize(g, b);
								}
								continue;

								case 10:
								{
									this.Oblique = new DwfWhipOptionFontOblique();
									this.Oblique.ReadContent(g, b);
								}
								continue;

								case 11:
								{
									this.SetFlags(new DwfWhipOptionFontFlags());
									this.Flags.ReadFrom(g, b);
								}
								continue;
							}
							// Reached only for an index without a case; the loop ends without an
							// error and the rest of the text is not read here.
							i = false;
						}
					}
					
					break;
				}

				case ObjectKind.ExtendedBinary:
				default:
				{
					// ExtendedBinary and unknown kinds throw, so IsMaterialized is not set for
					// them.
					throw new Exception(ResourceStrings2.GetString(-923369019));
				}
			}
			this.IsMaterialized = true;
		}

		/// <summary>
		/// Only Height and WidthScale receive the state and matrix, and only when they were read.
		/// </summary>
		internal override void ApplyState(IWhipDataReader a, Matrix43 b)
		{
			if (this.Height != null)
			{
				this.Height.ApplyState(a, b);
			}
			if (this.WidthScale != null)
			{
				this.WidthScale.ApplyState(a, b);
			}
		}

		/// <summary>
		/// After the base transform, the same matrix is passed on to the Height and WidthScale
		/// options when they exist.
		/// </summary>
		internal override void ApplyTransform(Matrix43 a)
		{
			base.ApplyTransform(a);
			if (this.Height != null)
			{
				this.Height.ApplyTransform(a);
			}
			if (this.WidthScale != null)
			{
				this.WidthScale.ApplyTransform(a);
			}
		}
	}

	#endregion Fonts

	#region Line attributes

	/// <summary>
	/// Represents a line cap style.
	/// </summary>
	/// <exclude/>
	[ComVisible(false)]
	public class DwfWhipLineCapStyle : DwfWhipAttribute
	{
		private DwfWhipCapStyleID style;

		#region Properties
		
		/// <summary>
		/// The style.
		/// </summary>
		public DwfWhipCapStyleID Style
		{
			get
			{
				return this.style;
			}
		}
		
		#endregion

		#region Methods

		private void SetStyle(DwfWhipCapStyleID a)
		{
			this.style = a;
		}

		/// <summary>
		/// The text must equal one of four resource strings exactly, checked in order; anything
		/// else throws. The keys used for Round and Diamond are the same ones DwfWhipLineJoinStyle
		/// uses.
		/// </summary>
		private DwfWhipCapStyleID ParseStyle(string a)
		{
			if (a == ResourceStrings2.GetString(-923367560))
			{
				return DwfWhipCapStyleID.Butt;
			}
			if (a == ResourceStrings2.GetString(-923367603))
			{
				return DwfWhipCapStyleID.Square;
			}
			if (a == ResourceStrings2.GetString(-923367600))
			{
				return DwfWhipCapStyleID.Round;
			}
			if (a == ResourceStrings2.GetString(-923367644))
			{
				return DwfWhipCapStyleID.Diamond;
			}
			throw new Exception(ResourceStrings2.GetString(-923367626));
		}
		
		/// <summary>
		/// Only the extended ASCII form is accepted. Leading whitespace is skipped, then one string
		/// of at most 65536 is read and parsed, and a.WriteTo(b) runs before the style is marked
		/// materialized.
		/// </summary>
		internal override void ReadFrom(WhipReader a, IWhipDataReader b)
		{
			base.ReadFrom(a, b);
			if (a.GetTokenKind() != ObjectKind.ExtendedAscii)
			{
				throw new Exception(ResourceStrings2.GetString(-923369019));
			}
			b.SkipWhitespace();
			string c = b.ReadString(65536, false);
			this.SetStyle(this.ParseStyle(c));
			a.WriteTo(b);
			this.IsMaterialized = true;
		}
		
		#endregion
	}

	/// <summary>
	/// Represents a line join style.
	/// </summary>
	/// <exclude/>
	[ComVisible(false)]
	public class DwfWhipLineJoinStyle : DwfWhipAttribute
	{
		private DwfWhipJoinstyleID style;

		#region Properties
		
		/// <summary>
		/// The style.
		/// </summary>
		public DwfWhipJoinstyleID Style
		{
			get
			{
				return this.style;
			}
		}
		
		#endregion

		#region Members

		private void SetStyle(DwfWhipJoinstyleID a)
		{
			this.style = a;
		}

		private DwfWhipJoinstyleID ParseStyle(string a)
		{
			if (a == ResourceStrings2.GetString(-923367679))
			{
				return DwfWhipJoinstyleID.Miter;
			}
			if (a == ResourceStrings2.GetString(-923367659))
			{
				return DwfWhipJoinstyleID.Bevel;
			}
			if (a == ResourceStrings2.GetString(-923367600))
			{
				return DwfWhipJoinstyleID.Round;
			}
			if (a == ResourceStrings2.GetString(-923367644))
			{
				return DwfWhipJoinstyleID.Diamond;
			}
			throw new Exception(ResourceStrings2.GetString(-923367626));
		}

		#endregion

		/// <summary>
		/// Follows the same steps as the cap style reader: ASCII only, skip whitespace, read one
		/// bounded string, parse, then call a.WriteTo(b).
		/// </summary>
		internal override void ReadFrom(WhipReader a, IWhipDataReader b)
		{
			base.ReadFrom(a, b);
			if (a.GetTokenKind() != ObjectKind.ExtendedAscii)
			{
				throw new Exception(ResourceStrings2.GetString(-923369019));
			}
			b.SkipWhitespace();
			string c = b.ReadString(65536, false);
			this.SetStyle(this.ParseStyle(c));
			a.WriteTo(b);
			this.IsMaterialized = true;
		}

	}

	/// <summary>
	/// Represents a line style.
	/// </summary>
	/// <exclude/>
	[ComVisible(false)]
	public class DwfWhipLineStyle : DwfWhipAttribute
	{
		private DwfWhipLineJoinStyle joinStyle;
		private DwfWhipLineCapStyle startCap;
		private DwfWhipLineCapStyle endCap;

		#region Properties
		
		/// <summary>
		/// The line JOIN style.
		/// </summary>
		public DwfWhipLineJoinStyle JoinStyle
		{
			get
			{
				return this.joinStyle;
			}
		}

		/// <summary>
		/// The line START-CAP style.
		/// </summary>
		public DwfWhipLineCapStyle StartCap
		{
			get
			{
				return this.startCap;
			}
		}

		/// <summary>
		/// The line END-CAP style.
		/// </summary>
		public DwfWhipLineCapStyle EndCap
		{
			get
			{
				return this.endCap;
			}
		}
		
		#endregion

		#region Members
		
		private void SetJoinStyle(DwfWhipLineJoinStyle a)
		{
			this.joinStyle = a;
		}

		private void SetStartCap(DwfWhipLineCapStyle a)
		{
			this.startCap = a;
		}

		private void SetEndCap(DwfWhipLineCapStyle a)
		{
			this.endCap = a;
		}
		
		#endregion

		/// <summary>
		/// Any token kind except ExtendedAscii throws, so a line style is never read from binary
		/// data.
		/// </summary>
		internal override void ReadFrom(WhipReader a, IWhipDataReader b)
		{
			base.ReadFrom(a, b);
			switch (a.GetTokenKind())
			{
				case ObjectKind.ExtendedAscii:
				{
					this.ReadOptions(a, b);
					return;
				}
				
				case ObjectKind.SingleByte:
				case ObjectKind.ExtendedBinary:
				default:
				{
					throw new Exception(ResourceStrings2.GetString(-923369019));
				}
			}
		}

		/// <summary>
		/// One byte is peeked after whitespace and passed back in both cases. This differs from the
		/// font reader, which drops a closing ')'.
		/// </summary>
		private void ReadOptions(WhipReader a, IWhipDataReader b)
		{
			b.SkipWhitespace();
			byte[] c = b.ReadBytes(1);
			char j = Convert.ToChar(c[0]);
			b.WriteBytes(c);
			// A ')' straight away means the style has no options, and all three sub-styles stay
			// null.
			if (j == ')')
			{
				this.Finish(a, b);
				return;
			}
			while (true)
			{
				// A new resolver reads each option token; the loop ends only on an
				// ExtendedAsciiClose token or by throwing.
				NameCodeResolver g = new NameCodeResolver();
				g.Read(b);
				if (g.GetTokenKind() == ObjectKind.ExtendedAsciiClose)
				{
					this.Finish(a, b);
					return;
				}
				// Codes 0 to 9 are all accepted, but only 3 (join), 6 (start cap) and 7 (end cap)
				// create and read a sub-style. The other accepted codes continue with no further
				// read, and any code outside 0 to 9 throws.
				switch (g.GetCode())
				{
					case 0:
					{
						continue;
					}

					case 1:
					{
						continue;
					}

					case 2:
					{
						continue;
					}

					case 3:
					{
						this.SetJoinStyle(new DwfWhipLineJoinStyle());
						this.JoinStyle.ReadFrom(g, b);
						continue;
					}

					case 4:
					{
						continue;
					}

					case 5:
					{
						continue;
					}

					case 6:
					{
						this.SetStartCap(new DwfWhipLineCapStyle());
						this.StartCap.ReadFrom(g, b);
						continue;
					}

					case 7:
					{
						this.SetEndCap(new DwfWhipLineCapStyle());
						this.EndCap.ReadFrom(g, b);
						continue;
					}

					case 8:
					{
						continue;
					}

					case 9:
					{
						continue;
					}

					default:
					{
						throw new Exception(ResourceStrings2.GetString(-923368020));
					}
				}
			}
		}

		/// <summary>
		/// Both ways out of ReadOptions end here, so a.WriteTo(b) always runs before the style is
		/// marked materialized.
		/// </summary>
		private void Finish(WhipReader a, IWhipDataReader b)
		{
			a.WriteTo(b);
			this.IsMaterialized = true;
		}

		/// <summary>
		/// Records this object as the header's line style after the base state is applied.
		/// </summary>
		internal override void ApplyState(IWhipDataReader a, Matrix43 b)
		{
			base.ApplyState(a, b);
			a.GetHeader().SetLineStyle(this);
		}
	}

	/// <summary>
	/// Represents a line weight.
	/// </summary>
	/// <exclude/>
	[ComVisible(false)]
	public class DwfWhipLineWeight : DwfWhipAttribute
	{
		#region Properties
		
		internal double GetValue()
		{
			return this.value;
		}
		#endregion

		#region Members
		
		private double value;
		
		internal void SetValue(double a)
		{
			this.value = a;
		}
		#endregion

		#region Methods

		/// <summary>
		/// The ASCII form reads the value as an ID after whitespace. The binary form is valid only
		/// when the tag's first character has code 23, and it reads four bytes as an integer.
		/// </summary>
		internal override void ReadFrom(WhipReader a, IWhipDataReader b)
		{
			base.ReadFrom(a, b);
			ObjectKind c = a.GetTokenKind();
			switch (c)
			{
				case ObjectKind.ExtendedAscii:
				{
					b.SkipWhitespace();
					this.SetValue(b.ReadId());
					a.WriteTo(b);
					break;
				}

				case ObjectKind.SingleByte:
				{
					if (a.GetTag()[0] != Convert.ToChar(23))
					{
						throw new Exception(ResourceStrings2.GetString(-923369019));
					}
					byte[] g = b.ReadBytes(4);
					// The integer from the four bytes is stored as a double.
					this.SetValue(ByteConverter3.ReadVariableInt(g, false));
					break;
				}

				case ObjectKind.ExtendedBinary:
				default:
				{
					throw new Exception(ResourceStrings2.GetString(-923369019));
				}
			}
			this.IsMaterialized = true;
		}
		
		/// <summary>
		/// The weight is transformed before it is recorded in the header, so the header always gets
		/// the scaled value.
		/// </summary>
		internal override void ApplyState(IWhipDataReader a, Matrix43 b)
		{
			base.ApplyState(a, b);
			this.ApplyTransform(b);
			a.GetHeader().SetLineWeight(this);
		}
		
		/// <summary>
		/// The stored value is overwritten with the signed distance from the matrix, so each call
		/// scales it again. A null matrix leaves the value unchanged.
		/// </summary>
		internal override void ApplyTransform(Matrix43 a)
		{
			base.ApplyTransform(a);
			if (a != null)
			{
				this.SetValue(a.SignedDistance(this.GetValue()));
			}
		}
		#endregion
	}

	#endregion Line attributes
}
