/*
 * Produces keystream with the ChaCha block function over the inherited 16-word state awds: words
 * 0–3 hold constants, 4–11 the key, 12–13 a 64-bit block counter and 14–15 the nonce. SetKey fills
 * the state, and GenerateKeyStream runs ApplyRounds into Block and writes it out as bytes.
 * IncrementCounter then moves to the next block, and BlockSize is passed as the round count.
 */
using System;
using System.Runtime.CompilerServices;
internal sealed class ChaChaEngine : KeyStreamCipher2 {
 [SpecialName]
 public override string GetText() {
  var prefix=StringPool.Lookup(-188386565);
  var engine=this;
  return prefix+engine.BlockSize;
 }
 /// <summary>
 /// Words 12 and 13 form one 64-bit counter; when the low word wraps from 4294967295 to 0, the
 /// carry goes into word 13.
 /// </summary>
 protected override void IncrementCounter() {
  ref var low=ref awds[12];
  var next=low+1u;
  low=next;
  if(next==0) {
   awds[13]++;
  }
 }
 protected override void ResetState() {
  awds[13]=0;
  awds[12]=0;
 }
 /// <summary>
 /// A null key keeps the current constants and key and replaces only the nonce. A 16-byte key is
 /// read from offset key.Length-16 = 0 twice, so words 4–7 and 8–11 hold the same bytes; a 32-byte
 /// key puts its second half in words 8–11.
 /// </summary>
 protected override void SetKey(byte[] key,byte[] nonce) {
  if(key!=null) {
   if(key.Length!=16&&key.Length!=32) {
    throw new ArgumentException(GetText()+StringPool.Lookup(-188386610));
   }
   this.CopyConstants(key.Length,awds,0);
   ArrayUtil.bgqy(key,0,awds,4,4);
   ArrayUtil.bgqy(key,key.Length-16,awds,8,4);
  }
  ArrayUtil.bgqy(nonce,0,awds,14,2);
 }
 protected override void GenerateKeyStream(byte[] output) {
  ApplyRounds(BlockSize,awds,Block);
  ArrayUtil.bgrb(Block,output,0);
 }
 internal static void ApplyRounds(int rounds,uint[] input,uint[] output) {
  if(input.Length!=16) {
   throw new ArgumentException();
  }
  if(output.Length!=16) {
   throw new ArgumentException();
  }
  // Each loop pass does a column round and a diagonal round, so an odd count can't be met; 20
  // rounds run as 10 passes.
  if(rounds%2!=0) {
   throw new ArgumentException(StringPool.Lookup(-188386633));
  }
  var x0=input[0];
  var x1=input[1];
  var x2=input[2];
  var x3=input[3];
  var x4=input[4];
  var x5=input[5];
  var x6=input[6];
  var x7=input[7];
  var x8=input[8];
  var x9=input[9];
  var x10=input[10];
  var x11=input[11];
  var x12=input[12];
  var x13=input[13];
  var x14=input[14];
  var x15=input[15];
  for(var remaining=rounds;remaining>0;remaining-=2) {
   x0+=x4;
   x12=KeyStreamCipher2.RotateLeft(x12^x0,16);
   x8+=x12;
   x4=KeyStreamCipher2.RotateLeft(x4^x8,12);
   x0+=x4;
   x12=KeyStreamCipher2.RotateLeft(x12^x0,8);
   x8+=x12;
   x4=KeyStreamCipher2.RotateLeft(x4^x8,7);
   x1+=x5;
   x13=KeyStreamCipher2.RotateLeft(x13^x1,16);
   x9+=x13;
   x5=KeyStreamCipher2.RotateLeft(x5^x9,12);
   x1+=x5;
   x13=KeyStreamCipher2.RotateLeft(x13^x1,8);
   x9+=x13;
   x5=KeyStreamCipher2.RotateLeft(x5^x9,7);
   x2+=x6;
   x14=KeyStreamCipher2.RotateLeft(x14^x2,16);
   x10+=x14;
   x6=KeyStreamCipher2.RotateLeft(x6^x10,12);
   x2+=x6;
   x14=KeyStreamCipher2.RotateLeft(x14^x2,8);
   x10+=x14;
   x6=KeyStreamCipher2.RotateLeft(x6^x10,7);
   x3+=x7;
   x15=KeyStreamCipher2.RotateLeft(x15^x3,16);
   x11+=x15;
   x7=KeyStreamCipher2.RotateLeft(x7^x11,12);
   x3+=x7;
   x15=KeyStreamCipher2.RotateLeft(x15^x3,8);
   x11+=x15;
   x7=KeyStreamCipher2.RotateLeft(x7^x11,7);
   // Diagonal quarter-rounds on (0,5,10,15), (1,6,11,12), (2,7,8,13) and (3,4,9,14), following the
   // column ones on (0,4,8,12) through (3,7,11,15).
   x0+=x5;
   x15=KeyStreamCipher2.RotateLeft(x15^x0,16);
   x10+=x15;
   x5=KeyStreamCipher2.RotateLeft(x5^x10,12);
   x0+=x5;
   x15=KeyStreamCipher2.RotateLeft(x15^x0,8);
   x10+=x15;
   x5=KeyStreamCipher2.RotateLeft(x5^x10,7);
   x1+=x6;
   x12=KeyStreamCipher2.RotateLeft(x12^x1,16);
   x11+=x12;
   x6=KeyStreamCipher2.RotateLeft(x6^x11,12);
   x1+=x6;
   x12=KeyStreamCipher2.RotateLeft(x12^x1,8);
   x11+=x12;
   x6=KeyStreamCipher2.RotateLeft(x6^x11,7);
   x2+=x7;
   x13=KeyStreamCipher2.RotateLeft(x13^x2,16);
   x8+=x13;
   x7=KeyStreamCipher2.RotateLeft(x7^x8,12);
   x2+=x7;
   x13=KeyStreamCipher2.RotateLeft(x13^x2,8);
   x8+=x13;
   x7=KeyStreamCipher2.RotateLeft(x7^x8,7);
   x3+=x4;
   x14=KeyStreamCipher2.RotateLeft(x14^x3,16);
   x9+=x14;
   x4=KeyStreamCipher2.RotateLeft(x4^x9,12);
   x3+=x4;
   x14=KeyStreamCipher2.RotateLeft(x14^x3,8);
   x9+=x14;
   x4=KeyStreamCipher2.RotateLeft(x4^x9,7);
  }
  // Adding the input words back keeps the block from being inverted. Each output word reads only
  // its own input word, so input and output may be the same array.
  output[0]=x0+input[0];
  output[1]=x1+input[1];
  output[2]=x2+input[2];
  output[3]=x3+input[3];
  output[4]=x4+input[4];
  output[5]=x5+input[5];
  output[6]=x6+input[6];
  output[7]=x7+input[7];
  output[8]=x8+input[8];
  output[9]=x9+input[9];
  output[10]=x10+input[10];
  output[11]=x11+input[11];
  output[12]=x12+input[12];
  output[13]=x13+input[13];
  output[14]=x14+input[14];
  output[15]=x15+input[15];
 }
}
