/*
 * Walks a SortedIntIndex by position and caches the key at the current position. The constructor
 * stores the starting key as given rather than reading it from the source, so the cached key may
 * differ from KeyAt(offset) until the first Advance.
 */
using SelneNo;
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Png.Chunks;
using SelneNo.Sources;

using System.Runtime.CompilerServices;

internal sealed class  SequenceCursor
{
    private SortedIntIndex source;
    private int position;
    private int current;

    public SequenceCursor(SortedIntIndex stream, int offset, int startPost)
    {                     
        this.SetSource(stream);
        this.SetPosition(offset);
        this.SetCurrent(startPost);
    }
    
    public int GetCurrent() 
    {            
		return this.current;
    }
    
    public void SetCurrent(int value) 
    {
		current = value;
    }
    
    public int GetPosition() 
    {            
		return this.position;
    }
    
    public void SetPosition(int value) 
    {
		position = value;
    }
    
    public SortedIntIndex GetSource() 
    {            
		return source;
    }
    
    public void SetSource(SortedIntIndex value) 
    {
		source = value;
    }

    /// <summary>
    /// Moves one position forward and reloads the cached key. What happens past the last key is
    /// left to KeyAt.
    /// </summary>
    public void Advance()
    {
	    int val = this.GetPosition();
	    this.SetPosition(val + 1);
        this.SetCurrent(this.GetSource().KeyAt(this.GetPosition()));                          
    }
}
