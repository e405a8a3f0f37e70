/*
 * Holds a record body and two short values next to the base state built from the RecordBase4
 * passed in, with paired get and set methods that do no checking.
 */
using System;

internal sealed class ChannelState : RecordBase4
{
   private RecordBody buffer;
   private short offset;
   private short stride;

   public ChannelState(RecordBase4 source) : base(source)
	{
	}

   internal RecordBody Buffer()
   {
      return this.buffer;
   }

   internal void Buffer(RecordBody body)
   {
      this.buffer = body;
   }

   internal short Offset()
   {
      return this.offset;
   }

   internal void Offset(short value)
   {
      this.offset = value;
   }

   internal short Stride()
   {
      return this.stride;
   }

   internal void Stride(short value)
   {
      this.stride = value;
   }
}
