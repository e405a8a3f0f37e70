/*
 * Holds two lengths, each of which must be at least 1. OFniFd hands out an encoding of a counter
 * that it increments under a lock on the instance.
 */
using System;
internal sealed class uFn : OFn {
 private readonly int firstLength, secondLength;
 private global::System.UInt32 counter;
 public uFn(int firstLength, int secondLength) {
  if (firstLength < 1)
   throw new global::System.ArgumentException(YFP.O(-744880295), YFP.O(-744898943));
  if (secondLength < 1)
   throw new global::System.ArgumentException(YFP.O(-744880295), YFP.O(-744898956));
  this.firstLength = firstLength;
  this.secondLength = secondLength;
 }
 public byte[] OFniFd() {
        lock (this)
        {
            // The counter starts at 0, so the first call encodes 1.
            return eFq.E(++this.counter);
        }
 }
 public int OFniFv() {
  return this.firstLength;
 }
 public int OFniFc() {
  return this.secondLength;
 }
}
