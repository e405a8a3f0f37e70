// The library's arbitrary-precision integer and secure random generator, joined to the package classes they stand for.
global using BigNumber = Org.BouncyCastle.Math.BigInteger;
global using RandomSource2 = Org.BouncyCastle.Security.SecureRandom;
