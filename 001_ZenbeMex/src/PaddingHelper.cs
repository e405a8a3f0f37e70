/*
 * Builds BigNumber values from digests of fixed-width encodings of large numbers, using the
 * modulus byte length as the field width. It also derives one value from a salted hash of an
 * identity and a password, picks a random value within bounds taken from the modulus, and reduces
 * an input through eugp(modulus), rejecting a result equal to eufp. Every hashing path feeds bytes
 * through the aaoo overloads with a buffer and length. It then reads aaop() bytes out with the
 * two-argument aaoo call and reads them as a BigNumber with sign argument 1.
 */
using System;
internal sealed class PaddingHelper {
public PaddingHelper() {
}
public static BigNumber Compute(ByteBuffer3 digest,BigNumber modulus,BigNumber generator) {
// The modulus is passed as both the width source and the first hashed value, so the digest covers
// the modulus followed by generator.
return Encode(digest,modulus,modulus,generator);
}
public static BigNumber Compute(ByteBuffer3 digest,BigNumber modulus,BigNumber first,BigNumber second) {
return Encode(digest,modulus,first,second);
}
public static BigNumber Compute(ByteBuffer3 digest,BigNumber modulus,byte[] salt,byte[] identity,byte[] password) {
// The inner digest is written into hash, and those bytes are hashed again after the salt, so the
// result depends on the salt and on identity, byte 58 and password in that order.
var hash=new byte[digest.aaop()];
digest.aaoo(identity,0,identity.Length);
digest.aaoo((byte)58);
digest.aaoo(password,0,password.Length);
digest.aaoo(hash,0);
digest.aaoo(salt,0,salt.Length);
digest.aaoo(hash,0,hash.Length);
digest.aaoo(hash,0);
return new BigNumber(1,hash);
}
public static BigNumber Compute(ByteBuffer3 digest,BigNumber modulus,BigNumber generator,RandomSource random) {
// Half of modulus.eugp(), capped at 256. For example, 2048 gives 256 and 384 gives 192. The lower
// bound comes from eufq.eugv(bits - 1).
var bits=Math.Min(256,modulus.eugp()/2);
var lower=BigNumber.eufq.eugv(bits-1);
var upper=modulus.euhc(BigNumber.eufq);
return BigIntegerConverter.cqiz(lower,upper,random);
}
public static BigNumber Compute(BigNumber modulus,BigNumber value) {
value=value.eugp(modulus);
// The reduced value is returned only when it differs from eufp. Otherwise aqc is thrown.
if(value.Equals(BigNumber.eufp))
throw new aqc(StringTable.cgza(1246043459));
return value;
}
public static BigNumber Compute(ByteBuffer3 digest,BigNumber modulus,BigNumber first,BigNumber second,BigNumber third) {
return HashPadded(digest,modulus,first,second,third);
}
public static BigNumber Encode(ByteBuffer3 digest,BigNumber modulus,BigNumber first,BigNumber second,BigNumber third) {
return HashPadded(digest,modulus,first,second,third);
}
public static BigNumber Encode(ByteBuffer3 digest,BigNumber modulus,BigNumber value) {
// The width rounds the modulus eugp() up to whole bytes. For example, 1025 gives (1025 + 7) / 8 =
// 129 bytes.
var paddedLength=(modulus.eugp()+7)/8;
var digestSize=digest.aaop();
var padded=new byte[paddedLength];
BigIntegerConverter.cqiz(value,padded,0,padded.Length);
digest.aaoo(padded,0,padded.Length);
var hash=new byte[digestSize];
digest.aaoo(hash,0);
return new BigNumber(1,hash);
}
static BigNumber HashPadded(ByteBuffer3 digest,BigNumber modulus,BigNumber first,BigNumber second,BigNumber third) {
var paddedLength=(modulus.eugp()+7)/8;
var digestSize=digest.aaop();
var padded=new byte[paddedLength];
BigIntegerConverter.cqiz(first,padded,0,padded.Length);
// Each value is written with cqiz into the same fixed-width buffer and hashed in turn, so the
// digest covers first, second and third as equal-length fields.
digest.aaoo(padded,0,padded.Length);
BigIntegerConverter.cqiz(second,padded,0,padded.Length);
digest.aaoo(padded,0,padded.Length);
BigIntegerConverter.cqiz(third,padded,0,padded.Length);
digest.aaoo(padded,0,padded.Length);
var hash=new byte[digestSize];
digest.aaoo(hash,0);
return new BigNumber(1,hash);
}
static BigNumber Encode(ByteBuffer3 digest,BigNumber modulus,BigNumber first,BigNumber second) {
var paddedLength=(modulus.eugp()+7)/8;
var digestSize=digest.aaop();
var padded=new byte[paddedLength];
BigIntegerConverter.cqiz(first,padded,0,padded.Length);
digest.aaoo(padded,0,padded.Length);
BigIntegerConverter.cqiz(second,padded,0,padded.Length);
digest.aaoo(padded,0,padded.Length);
var hash=new byte[digestSize];
digest.aaoo(hash,0);
return new BigNumber(1,hash);
}
}
