/*
 * Pairs a platform id and an encoding id with the owning BlockDirectory and supplies virtual hooks
 * for subclasses; the base versions do nothing, or return empty data, index 0 or an empty list.
 * EncodeCharacter turns one char into bytes and takes a named-encoding path only for the id pair
 * (3, 4). NeedsStandardEncoding returns false for exactly that pair, matching that branch.
 */
using System;

	internal class PlatformEncodingRecord 
	{ 
 		private ushort m_platform_id;
 		private ushort m_specific_platform_id;
		private BlockDirectory m_cmap;
	
		internal PlatformEncodingRecord(BlockDirectory p_cmap) 
		{ 
			this.m_cmap = p_cmap;
		}
		
		/// <summary>
		/// Chains to the single-argument constructor, so the owner is set before the ids.
		/// </summary>
		internal PlatformEncodingRecord(ushort p_platform_id, ushort p_specific_platform_id, BlockDirectory p_cmap) : this(p_cmap)
        {
            this.m_platform_id = p_platform_id;
            this.m_specific_platform_id = p_specific_platform_id;
        }
		
		internal BlockDirectory GetOwnerTable() 
		{ 
			return this.m_cmap;
		}
		
        public ushort GetPlatformId()
        {
            return this.m_platform_id;
        }
        
        internal void SetPlatformId(ushort value)
        {
			this.m_platform_id = value;
        }
        
        public ushort GetEncodingId()
        {
            return this.m_specific_platform_id;
        }
        
        internal void SetEncodingId(ushort value)
        {
			this.m_specific_platform_id = value;
        }
		
		internal virtual void Visit(BigEndianReader5 reader)
        {
        }
		
		internal virtual void GetRawData(out byte[] p_text,out uint p_length)
		{ 		
			// The base reports no data: an empty array with a length of 0.
			p_text = new byte[0];
            p_length = 0;
		}
		
        internal bool NeedsStandardEncoding()
		{ 
			return !(this.m_platform_id == 3 && this.m_specific_platform_id == 4);
		}
	
        internal byte[] EncodeCharacter(char p_char)
        {
 			// For the pair (3, 4), the char is encoded as UTF-16 little-endian and converted to
 			// the encoding named by the string table entry. Every other pair gets the char's two
 			// bytes from BitConverter, in the machine's byte order.
 			if(this.m_platform_id == 3 && this.m_specific_platform_id == 4)
            {
 				System.Text.Encoding localEncoding =  System.Text.Encoding.GetEncoding(StringTable.GetString(1522883748));
                byte[] byteArray = System.Text.Encoding.Unicode.GetBytes(new char[]{ p_char });
				return System.Text.Encoding.Convert(System.Text.Encoding.Unicode, localEncoding, byteArray);
			}
 			else
				return BitConverter.GetBytes((Int16)p_char);			
		}

        internal virtual void ApplyPair(uint p_startGlyph, uint p_endGlyph)
        {}

        internal virtual void ApplyIndex(uint p_glyph)
        {}

        /// <summary>
        /// The base lookup maps every code to 0; subclasses override it.
        /// </summary>
        public virtual uint GetIndex(uint charCode)
        {
            return 0;
        }

        public virtual System.Collections.Generic.List<uint> GetIndices()
        {
            return new System.Collections.Generic.List<uint>();
        }
        
        internal virtual void ResetState()
        {}

        internal virtual void ApplyDescriptor(BlockDirectory.EntryRecord p_cmapFormatType)
        {}
	}
