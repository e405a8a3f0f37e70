/*
 * Plain mutable holder: each setter overwrites one field and each getter returns it unchanged,
 * with no validation, copying or cross-field checks, and the only derived value is the byte count
 * computed from the bit count.
 */
using System.Collections.Generic;

internal sealed class EncryptionSettings
	{
	    private string label;
	    
	    private int depth;
	    
	    private int offset;
	    
	    private int bitCount;
	    
	    private int flags;

	    /// <summary>
	    /// Byte-array setters store the caller's array reference, so later writes to that array
	    /// show through the getter, and getters hand out that same array.
	    /// </summary>
	    private byte[] key;

	    private byte[] iv;
	    
	    /// <summary>
	    /// Remains null until SetEntries is called; GetEntries returns the stored dictionary
	    /// itself, so callers can add or remove entries in place.
	    /// </summary>
	    private System.Collections.Generic.Dictionary<string, EntryValue> entries;
	    
	    private string tag;

	    private string source;

	    private bool enabled;

	    private byte[] salt;

	    private byte[] nonce;

	    private string mode;

	    /// <summary>
	    /// Leaves every field at its default: null references, zero numbers and enabled false.
	    /// </summary>
	    public EncryptionSettings()
	    {
	    }

	    internal string GetLabel()
	    {
	        return this.label;
	    }

	    internal void SetLabel(string value)
	    {
	        this.label = value;
	    }

	    internal int GetDepth()
	    {
	        return this.depth;
	    }  

	    internal void SetDepth(int value)
	    {
	        this.depth = value;
	    }

	    internal int GetOffset()
	    {
	        return this.offset;
	    }

	    internal void SetOffset(int value)
	    {
	        this.offset = value;
	    } 

	    internal int GetBitCount()
	    {
	        return this.bitCount;
	    }

	    internal void SetBitCount(int value)
	    {
	        this.bitCount = value;
	    }

	    /// <summary>
	    /// Integer division truncates toward zero: a bit count of 256 gives 32, 12 gives 1 and -12
	    /// gives -1, so any remainder below 8 is lost.
	    /// </summary>
	    internal int GetByteCount()
	    {
	        return this.GetBitCount() / 8;
	    }
	      
	    internal int GetFlags()
	    {
	        return this.flags;
	    }

	    internal void SetFlags(int value)
	    {
	        this.flags = value;
	    }

	    internal byte[] GetKey()
	    {
	        return this.key;
	    }  

	    internal void SetKey(byte[] value)
	    {
	        this.key = value;
	    }
	    
	    internal byte[] GetIv()
	    {
	        return this.iv;
	    }

	    internal void SetIv(byte[] value)
	    {
	        this.iv = value;
	    }

	    internal System.Collections.Generic.Dictionary<string, EntryValue> GetEntries()
	    {
	        return this.entries;
	    }

	    internal void SetEntries(System.Collections.Generic.Dictionary<string, EntryValue> value)
	    {
	        this.entries = value;
	    }
	    
	    internal string GetTag()
	    {
	        return this.tag;
	    }

	    internal void SetTag(string value)
	    {
	        this.tag = value;
	    }

	    internal string GetSource()
	    {
	        return this.source;
	    }

	    internal void SetSource(string value)
	    {
	        this.source = value;
	    }

	    /// <summary>
	    /// Reflects only the last SetEnabled call, and is false on a new instance.
	    /// </summary>
	    internal bool IsEnabled()
	    {
	        return this.enabled;
	    }

	    internal void SetEnabled(bool value)
	    {
	        this.enabled = value;
	    }

	    internal byte[] GetSalt()
	    {
	        return this.salt;
	    }

	    internal void SetSalt(byte[] value)
	    {
	        this.salt = value;
	    }

	    internal byte[] GetNonce()
	    {
	        return this.nonce;
	    }

	    internal void SetNonce(byte[] value)
	    {
	        this.nonce = value;
	    }

	    internal string GetMode()
	    {
	        return this.mode;
	    }

	    internal void SetMode(string value)
	    {
	        this.mode = value;
	    }
	}
