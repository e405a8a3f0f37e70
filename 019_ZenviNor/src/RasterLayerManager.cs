/*
 * Keeps raster fill state: the current brush, its kind, a numeric pattern id, a resolution and a
 * table of user-defined bitmap patterns keyed by id. SetDashPattern decodes a bitmap into the
 * table under the current id and switches the kind to UserDefined. SetPen then resolves a brush
 * for a kind through FindBrush, so the id has to be set before either call. Clone shares the
 * pattern table with the original.
 */
using System.Collections.Generic;
using System.IO;

internal class RasterLayerManager : IGraphicsState
	{
		/// <summary>
		/// Default is 300, and SetDashPattern uses it as the X and Y resolution when the data
		/// carries none.
		/// </summary>
		private int resolution;

		/// <summary>
		/// Selects both the table entry that SetDashPattern, SetFilled and Flush work on and the id
		/// passed to the hatch and shading factories.
		/// </summary>
		private int patternId;

		private BitmapMask pattern;

		private AlignmentKind3 patternType;

		private bool stroked = true;

		/// <summary>
		/// Patterns keyed by id; an entry for an id is replaced when it is decoded again.
		/// </summary>
		private IDictionary<int, BitmapMask> patterns = new Dictionary<int, BitmapMask>();

		internal RasterLayerManager()
		{
			Initialize();
		}

		private void Initialize()
		{
			resolution = 300;
			pattern = new ColorFill();
			patternType = AlignmentKind3.SolidBlack;
		}

		public virtual void SetDepth(int depth)
		{
			if (pattern != null)
			{
				pattern.SetWeight(depth);
			}
		}

		public virtual bool IsStroked()
		{
			return stroked;
		}

		public virtual void SetStroked(bool value)
		{
			stroked = value;
		}

		/// <summary>
		/// This only affects an existing table entry for the current id; for other ids it does
		/// nothing.
		/// </summary>
		public virtual void SetFilled(bool value)
		{
			if (patterns.ContainsKey(patternId))
			{
				patterns[patternId].SetApplyMask(value);
			}
		}

		public virtual int GetFontSize()
		{
			return patternId;
		}

		public virtual void SetFontSize(int value)
		{
			patternId = value;
		}

		public virtual BitmapMask GetBrush()
		{
			return pattern;
		}

		public virtual void SetBrush(BitmapMask value)
		{
			pattern = value;
		}

		public virtual int GetLineWidth()
		{
			return resolution;
		}

		public virtual void SetLineWidth(int value)
		{
			resolution = value;
		}

		public virtual AlignmentKind3 GetPen()
		{
			return patternType;
		}

		/// <summary>
		/// Current keeps the stored kind but still re-resolves the brush from it.
		/// </summary>
		public virtual void SetPen(AlignmentKind3 value)
		{
			if (value != AlignmentKind3.Current)
			{
				patternType = value;
			}
			pattern = FindBrush(value);
		}

		public virtual void SetDashPattern(byte[] data)
		{
			if (data == null)
			{
				return;
			}
			BinaryStreamReader reader = new BinaryStreamReader(new MemoryStream(data));
			int offset = 0;
			// Header: a format byte, three ignored bytes, then big-endian height and width, which
			// make 8 bytes. Format 20 adds X and Y resolutions, which make 12.
			int format = reader.ReadByte() & 0xFF;
			reader.ReadByte();
			reader.ReadByte();
			reader.ReadByte();
			int height = reader.ReadBigEndianUInt16();
			int width = reader.ReadBigEndianUInt16();
			offset += 8;
			int xResolution = resolution;
			int yResolution = resolution;
			if (format == 20)
			{
				xResolution = reader.ReadBigEndianUInt16();
				yResolution = reader.ReadBigEndianUInt16();
				offset += 4;
			}
			byte[] bits = reader.ReadBytes(data.Length - offset);
			// Rows are padded to whole bytes; a width of 10 becomes 16, so each row takes 2 bytes.
			if (width % 8 != 0)
			{
				width = (width / 8 + 1) * 8;
			}
			// The bit data is zero-padded or truncated to exactly width/8 * height bytes; for 16 x
			// 4 that is 8 bytes.
			if (bits.Length != width / 8 * height)
			{
				byte[] padded = new byte[width / 8 * height];
				System.Array.Copy(bits, 0, padded, 0, System.Math.Min(bits.Length, padded.Length));
				bits = padded;
			}
			object[] tiled = BitConverterUtil.TileBits(BitConverterUtil.ToBitArray(bits), width, height);
			bits = (byte[])tiled[0];
			height = (int)tiled[1];
			// The width is recomputed from the tiled result: 8 bytes at height 4 gives 8 * 8 / 4 =
			// 16.
			width = 8 * bits.Length / height;
			float scaleX = 1f;
			float scaleY = 1f;
			// Only format 20 with a resolution other than 300 is rescaled. 600 dpi gives a scale
			// of 0.5, so a 16 x 4 pattern is stored as 8 x 2.
			if (format == 20 && (xResolution != 300 || yResolution != 300))
			{
				scaleX = 300f / xResolution;
				scaleY = 300f / yResolution;
				bits = BitConverterUtil.ResampleAndRepack(bits, width, height, scaleX, scaleY);
			}
			RasterItem value = new RasterItem(patternId, (int)(width * scaleX), (int)(height * scaleY), bits);
			if (patterns.ContainsKey(patternId))
			{
				patterns[patternId] = value;
			}
			else
			{
				patterns.Add(patternId, value);
			}
			patternType = AlignmentKind3.UserDefined;
		}

		public virtual void SetScale(float x, float y)
		{
			if (pattern != null)
			{
				pattern.SetPosition(new Offset2D(x, y));
			}
		}

		/// <summary>
		/// Drops every decoded pattern and the current brush; a later GetBrush returns null until a
		/// brush is set.
		/// </summary>
		public virtual void PushState()
		{
			patterns.Clear();
			pattern = null;
		}

		public virtual void RemoveMaskedPatterns()
		{
			// Keys are collected first because removing entries while enumerating the dictionary
			// would throw.
			IList<int> masked = new List<int>(patterns.Count);
			foreach (int key in patterns.Keys)
			{
				if (patterns[key].GetApplyMask())
				{
					masked.Add(key);
				}
			}
			foreach (int key2 in masked)
			{
				patterns.Remove(key2);
			}
			if (pattern != null && pattern.GetApplyMask())
			{
				pattern = null;
			}
		}

		public virtual void Flush()
		{
			patterns.Remove(patternId);
			// The current brush is cleared only when its bit depth equals the flushed id.
			if (pattern != null && pattern.GetBitDepth() == patternId)
			{
				pattern = null;
			}
		}

		public virtual IDictionary<int, BitmapMask> GetPatterns()
		{
			return patterns;
		}

		public virtual BitmapMask GetColor(int id)
		{
			if (patterns.ContainsKey(id))
			{
				return patterns[id];
			}
			return null;
		}

		/// <summary>
		/// Solid black and solid white always return a new ColorFill. Other kinds that produce no
		/// brush fall back to a black ColorFill, and only a brush found for those kinds gets the
		/// stroked flag as its visibility.
		/// </summary>
		public virtual BitmapMask FindBrush(AlignmentKind3 kind)
		{
			BitmapMask found = null;
			if (kind.Equals(AlignmentKind3.SolidBlack))
			{
				found = new ColorFill();
			}
			else if (kind.Equals(AlignmentKind3.SolidWhite))
			{
				found = new ColorFill(true);
			}
			else
			{
				switch (kind)
				{
				case AlignmentKind3.CrossHatch:
					found = KeyedCipherFactory.CreateCipher(patternId);
					break;
				case AlignmentKind3.Shading:
					found = BlockCipherFactory.CreateBlock(patternId);
					break;
				case AlignmentKind3.UserDefined:
					if (patterns.ContainsKey(patternId))
					{
						found = patterns[patternId];
					}
					break;
				// This resolves the stored kind recursively and also replaces the current brush as
				// a side effect. The recursion ends because the stored kind is never Current:
				// SetPen does not store Current.
				case AlignmentKind3.Current:
					pattern = FindBrush(patternType);
					found = pattern;
					break;
				}
				if (found == null)
				{
					found = new ColorFill();
				}
				else
				{
					found.SetIsVisible(stroked);
				}
			}
			return found;
		}

		public virtual Color5 Transform(Color5 color)
		{
			pattern.SetBrush(color);
			return pattern.__n7df54840a9523ef7eda7deca();
		}

		/// <summary>
		/// The pattern dictionary and the brush are shared by reference, so later pattern changes
		/// made through either instance show in both.
		/// </summary>
		internal object Clone()
		{
			RasterLayerManager clone = new RasterLayerManager();
			clone.pattern = pattern;
			clone.patternId = patternId;
			clone.patterns = patterns;
			clone.resolution = resolution;
			clone.patternType = patternType;
			clone.stroked = stroked;
			return clone;
		}
	}
