/// <summary>
/// Holds a table of tag names stored as UTF-8 bytes and keyed by OperationCode, and matches
/// incoming byte names against it. TryExtract handles only a ByteMatchingReader source and hands
/// this lookup to its TryMatchPair. ContainsName and FindTagKey run the same case-folding linear
/// scan over every entry: one reports whether a name exists, the other which code it belongs to.
/// CreateRecord wraps a position, bytes and a code in a ContextBlock.
/// </summary>
internal sealed class TagNameLookup : ExtractorBase
{
    
    /// <summary>
    /// Keys must be unique, because Dictionary.Add throws ArgumentException on a repeated key.
    /// Stored bytes are compared exactly with lowercased input, so an entry containing upper-case
    /// letters could never be matched.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<OperationCode, byte[]> tagNames = new System.Collections.Generic.Dictionary<OperationCode, byte[]>();
    

    
    /// <summary>
    /// Every instance rebuilds the whole table, decoding 90 resource strings and encoding each to
    /// UTF-8; nothing is cached between instances.
    /// </summary>
    public TagNameLookup()
    {
        // Entries are kept as UTF-8 bytes so they can be compared byte for byte with the
        // re-encoded input in the lookups below.
        tagNames.Add(OperationCode.At, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923300957)));
        tagNames.Add(OperationCode.Si, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461774)));
        tagNames.Add(OperationCode.Di, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461767)));
        tagNames.Add(OperationCode.Pg, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461824)));
        tagNames.Add(OperationCode.Ad, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461801)));
        tagNames.Add(OperationCode.Ac, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461794)));
        tagNames.Add(OperationCode.Aa, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461851)));
        tagNames.Add(OperationCode.Ar, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461844)));
        tagNames.Add(OperationCode.Bp, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461837)));
        tagNames.Add(OperationCode.Bz, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461830)));
        tagNames.Add(OperationCode.Br, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461887)));
        tagNames.Add(OperationCode.Cf, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461880)));
        tagNames.Add(OperationCode.Cp, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923461857)));
        tagNames.Add(OperationCode.Sl, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457306)));
        tagNames.Add(OperationCode.Ct, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457299)));
        tagNames.Add(OperationCode.Circle2, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457292)));
        tagNames.Add(OperationCode.Co, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457285)));
        tagNames.Add(OperationCode.Df, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457342)));
        tagNames.Add(OperationCode.Dt, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457335)));
        tagNames.Add(OperationCode.Dv, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457328)));
        tagNames.Add(OperationCode.Dc, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457369)));
        tagNames.Add(OperationCode.Dp, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457362)));
        tagNames.Add(OperationCode.Dl, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457355)));
        tagNames.Add(OperationCode.Ep, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457348)));
        tagNames.Add(OperationCode.Ea, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457405)));
        tagNames.Add(OperationCode.Er, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457398)));
        tagNames.Add(OperationCode.Ew, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457391)));
        tagNames.Add(OperationCode.Ec, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457384)));
        tagNames.Add(OperationCode.Es, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457425)));
        tagNames.Add(OperationCode.Fp, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457418)));
        tagNames.Add(OperationCode.Ra, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457411)));
        tagNames.Add(OperationCode.Rr, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457468)));
        tagNames.Add(OperationCode.Ft, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923276948)));
        tagNames.Add(OperationCode.Wg, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457461)));
        tagNames.Add(OperationCode.Fr, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457454)));
        tagNames.Add(OperationCode.In, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923276934)));
        tagNames.Add(OperationCode.Ip, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457447)));
        tagNames.Add(OperationCode.Ir, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457504)));
        tagNames.Add(OperationCode.Iw, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457481)));
        tagNames.Add(OperationCode.Lb, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457474)));
        tagNames.Add(OperationCode.Lm, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457531)));
        tagNames.Add(OperationCode.Lo, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457524)));
        tagNames.Add(OperationCode.La, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457517)));
        tagNames.Add(OperationCode.Lt, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457510)));
        tagNames.Add(OperationCode.Mt, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457055)));
        tagNames.Add(OperationCode.Mc, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457048)));
        tagNames.Add(OperationCode.Mg, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457025)));
        tagNames.Add(OperationCode.Nr, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457082)));
        tagNames.Add(OperationCode.Np, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457075)));
        tagNames.Add(OperationCode.Od, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457068)));
        tagNames.Add(OperationCode.Oe, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457061)));
        tagNames.Add(OperationCode.Oh, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457118)));
        tagNames.Add(OperationCode.Oi, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457111)));
        tagNames.Add(OperationCode.Op, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457104)));
        tagNames.Add(OperationCode.Os, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457145)));
        tagNames.Add(OperationCode.Pc, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457138)));
        tagNames.Add(OperationCode.Pd, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457131)));
        tagNames.Add(OperationCode.Pu, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457124)));
        tagNames.Add(OperationCode.Pw, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457181)));
        tagNames.Add(OperationCode.Pt, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457174)));
        tagNames.Add(OperationCode.Wu, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457167)));
        tagNames.Add(OperationCode.Pp, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457160)));
        tagNames.Add(OperationCode.Pa, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457201)));
        tagNames.Add(OperationCode.Pr, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457194)));
        tagNames.Add(OperationCode.Ps, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457187)));
        tagNames.Add(OperationCode.Pm, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457244)));
        tagNames.Add(OperationCode.Pe, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457237)));
        tagNames.Add(OperationCode.Fi, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457230)));
        tagNames.Add(OperationCode.Ql, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923305657)));
        tagNames.Add(OperationCode.Rf, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457223)));
        tagNames.Add(OperationCode.Rt, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457280)));
        tagNames.Add(OperationCode.Sr, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457257)));
        tagNames.Add(OperationCode.Dr, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923457250)));
        tagNames.Add(OperationCode.Rp, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456795)));
        tagNames.Add(OperationCode.Ro, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456788)));
        tagNames.Add(OperationCode.Sb, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456781)));
        tagNames.Add(OperationCode.Sc, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456774)));
        tagNames.Add(OperationCode.Sv, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456831)));
        tagNames.Add(OperationCode.Fn, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456824)));
        tagNames.Add(OperationCode.SetAbsolute, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456801)));
        tagNames.Add(OperationCode.Sp, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456858)));
        tagNames.Add(OperationCode.Ss, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456851)));
        tagNames.Add(OperationCode.Cr, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456844)));
        tagNames.Add(OperationCode.St, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456837)));
        tagNames.Add(OperationCode.Sd, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456894)));
        tagNames.Add(OperationCode.Sm, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456887)));
        tagNames.Add(OperationCode.Tr, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456880)));
        tagNames.Add(OperationCode.Td, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456921)));
        tagNames.Add(OperationCode.Ul, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456914)));
        tagNames.Add(OperationCode.Vs, System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923456907)));
        // The only entry given as literal bytes rather than a resource string; it is matched by
        // the same length and byte comparison as all the others.
        tagNames.Add(OperationCode.EnterCommand, new byte[] { 27, 37 });
    }
    
    
    
    /// <summary>
    /// Any source other than a ByteMatchingReader gives false with chunk set to null; otherwise the
    /// reader's TryMatchPair decides both the result and the chunk.
    /// </summary>
    public override bool TryExtract(IHasFlag source, out DataChunk3 chunk)
    {
        
        ByteMatchingReader reader = source as ByteMatchingReader;
        
        if (reader == null)
        {
            
            chunk = null;
            
            return false;
            
        }
        
        // TryMatchPair receives this instance and its boolean result is returned as is; on false,
        // chunk holds whatever that call left in it.
        if (reader.TryMatchPair(this, out chunk))
        {
            
            return true;
            
        }
        
        return false;
        
    }
    
    /// <summary>
    /// Returns true as soon as any entry equals the lowercased name, so the cost grows with the
    /// size of the table. Undefined is never added as a key, so ContainsName(n) is true exactly
    /// when FindTagKey(n) returns something other than Undefined.
    /// </summary>
    internal bool ContainsName(byte[] name)
    {
        
        int index; 
        // lowered holds the input after UTF-8 decoding, invariant lowercasing and re-encoding; it
        // is the array compared with each entry.
        byte[] lowered = null; 
        
        bool matched = default(bool); 
        
        // Encoding.UTF8 replaces invalid byte sequences with U+FFFD when decoding, so a name
        // containing malformed bytes is compared in its replaced form, not as given. Decoding
        // first also lets multi-byte characters be lowercased as characters rather than as single
        // bytes.
        string text = System.Text.Encoding.UTF8.GetString(name);
        
        // ToLowerInvariant ignores the thread culture, but the lowered bytes' length can still
        // differ from the input's.
        lowered = System.Text.Encoding.UTF8.GetBytes(text.ToLowerInvariant());
        
        // Dictionary enumeration order is not part of its contract, but it does not matter here
        // because the method only reports whether some entry matched.
        foreach (System.Collections.Generic.KeyValuePair<OperationCode, byte[]> entry in tagNames)
        {
            
            // The length check comes first, so the byte loop never reads past entry.Value; input
            // that lowers to two bytes is compared only with two-byte entries.
            if (lowered.Length == entry.Value.Length)
            {
                // Set to true for each same-length entry and cleared at the first differing byte,
                // so a value from an earlier entry never carries over.
                matched = true;
                
                // The loop bound is lowered.Length, which equals entry.Value.Length inside this
                // branch, so both arrays are indexed within range.
                for (index = 0; index < lowered.Length; index++)
                {
                    if (lowered[index] != entry.Value[index])
                    {
                        
                        matched = false;
                        
                        // Stops at the first differing byte, and the outer loop then tries the
                        // next entry.
                        break; 
                        
                    }
                    
                }
                
                // A full pass with no mismatch leaves matched true, meaning every byte agreed.
                if (matched)
                {
                    
                    return true;
                    
                }
                
            }
            
        }
        
        // Reached only when no entry has both the same length and the same bytes as the lowered
        // name.
        return false;
        
    }
    
    /// <summary>
    /// Runs the same scan as ContainsName but returns the matching key instead of true, and
    /// Undefined when nothing matches.
    /// </summary>
    internal OperationCode FindTagKey(byte[] name)
    {
        
        int index; 
        byte[] lowered = null; 
        
        bool matched = default(bool); 
        
        string text = System.Text.Encoding.UTF8.GetString(name);
        
        // Lowercased with the invariant culture exactly as in ContainsName, so both methods accept
        // the same set of names.
        lowered = System.Text.Encoding.UTF8.GetBytes(text.ToLowerInvariant());
        
        // If two codes were ever given identical bytes, the key returned would depend on the
        // dictionary's enumeration order.
        foreach (System.Collections.Generic.KeyValuePair<OperationCode, byte[]> entry in tagNames)
        {
            
            if (lowered.Length == entry.Value.Length)
            {
                matched = true;
                
                for (index = 0; index < lowered.Length; index++)
                {
                    if (lowered[index] != entry.Value[index])
                    {
                        
                        matched = false;
                        
                        break; 
                        
                    }
                    
                }
                
                if (matched)
                {
                    
                    // The first matching entry ends the scan.
                    return entry.Key;
                    
                }
                
            }
            
        }
        
        // Undefined is not among the keys added in the constructor, so callers can treat it as no
        // match.
        return OperationCode.Undefined;
        
    }
    
    /// <summary>
    /// Keeps no state: it builds a ContextBlock from the given position, bytes and code and returns
    /// it as a DataChunk3, passing the data array along as given.
    /// </summary>
    internal DataChunk3 CreateRecord(long position, byte[] data, OperationCode code)
    {
        
        ContextBlock block = new ContextBlock(position, data, code);
        
        return block;
        
    }
    
}
