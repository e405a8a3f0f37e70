/// <summary>
/// Walks a position from -1 up to the buffer's current length minus one, with Advance returning
/// false and leaving the position unchanged at the end.
/// </summary>
internal class SequenceCursor
{protected SegmentedBuffer source;protected int position;public SequenceCursor(SegmentedBuffer buffer){source=buffer;position=-1;}public bool Advance(){if(position<source.GetCurrentLength()-1L){position++;return true;}return false;}public int GetPosition(){return position;}public long GetLength(){return source.GetCurrentLength();}public SegmentedBuffer GetSource(){return source;}
}
