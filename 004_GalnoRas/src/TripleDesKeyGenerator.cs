/*
 * Makes Triple DES keys with odd parity and regenerates any key that has a weak block.
 */
using System;
/// <summary>
/// A strength of 168 gives (168+7)/8 = 21 bytes, raised to 24. A strength of 112 gives 14, raised
/// to 16. Zero becomes 24, and any length other than 16 or 24 throws.
/// </summary>
internal sealed class TripleDesKeyGenerator:DesKey{protected override void InitEngine(EntropySource source){Engine=source.Random();bmle=(source.Strength()+7)/8;if(bmle==0||bmle==21){bmle=24;}else if(bmle==14){bmle=16;}else if(bmle!=24&&bmle!=16){throw(new ArgumentException("DESede key must be "+192+" or "+128+" bits long."));}}protected override byte[] ProduceBytes(){byte[]key;do{key=Engine.__n37321d7392f4becad6773299(bmle);DesKeyHelper.SetOddParity(key);}while(DesKeyValidator.HasWeakKeyBlock(key,0,key.Length));return(key);}}
