/*
 * Converts private keys to and from bytes. v writes HF5 and sFZ keys through ZFo and IFZ keys as a
 * six-integer sequence. It writes LFZ keys in a layout that starts with Magic and holds a public
 * blob and then a private section. c parses data starting with byte 48 as a sequence and picks the
 * key kind by element count. Any other data is read as the Magic layout, and the type string in
 * its private section decides the key kind.
 */
using System;

internal static class uFq {
 private static readonly byte[] Magic = System.Text.Encoding.ASCII.GetBytes(YFP.O(-744821206));
 public static byte[] v(oFf key) {
  if (key == null)
   throw new ArgumentNullException(YFP.O(-744821248));
  if (key is HF5 || key is sFZ)
   return ZFo.d(key).lFriFI().c();
  if (key is IFZ dsaKey) {
   KFZ parameters = ((MFZ)dsaKey).v();
   // The element order is the constant, n, B, b, the value from S3, then the private value. c
   // reads element 5 as the private value and elements 1 to 3 as n, B and b, and it ignores
   // element 4.
   oC9 sequence = new oC9(6);
   sequence.B(QC1.d);
   sequence.B(new QC1(parameters.n()));
   sequence.B(new QC1(parameters.B()));
   sequence.B(new QC1(parameters.b()));
   TFq y = parameters.b().S3(dsaKey.v(), parameters.n());
   sequence.B(new QC1(y));
   sequence.B(new QC1(dsaKey.v()));
   try {
    return new kCX(sequence).c();
   }
   catch (Exception e) {
    // Any encoding failure comes out as an InvalidOperationException with the inner message
    // appended.
    throw new InvalidOperationException(YFP.O(-744821237) + e.Message);
   }
  }
  if (key is LFZ edKey) {
   fFZ publicKey = edKey.b();
   YFq writer = new YFq();
   writer.n(uFq.Magic);
   writer.B(YFP.O(-745916025));
   writer.B(YFP.O(-745916025));
   writer.B(string.Empty);
   writer.v(1u);
   byte[] publicBlob = gFq.B(publicKey);
   writer.t(publicBlob);
   YFq privateWriter = new YFq();
   // The same value is written twice so that c can check the private section by comparing the two
   // copies.
   int checkValue = OFc.d().MFJiFY();
   privateWriter.v((uint)checkValue);
   privateWriter.v((uint)checkValue);
   privateWriter.B(YFP.O(-744820773));
   byte[] encodedPublic = publicKey.t();
   privateWriter.t(encodedPublic);
   // c skips the encoded public key written just before this and requires these bytes to be LFZ.d
   // plus fFZ.d long.
   privateWriter.t(xFt.o(edKey.B(), encodedPublic));
   privateWriter.b(string.Empty);
   writer.t(privateWriter.O());
   return writer.m();
  }
  throw new ArgumentException(YFP.O(-744820811) + EFD.N(key) + YFP.O(-744820818));
 }
 public static oFf c(byte[] data) {
  oFf result = null;
  // An empty array throws IndexOutOfRangeException here.
  if (data[0] == 48) {
   NCX sequence = NCX.v(data);
   if (sequence.Count == 6) {
    if (uFq.AllIntegers(sequence) && ((QC1)sequence[0]).Y().Equals(kFt.d)) {
     result = new IFZ(((QC1)sequence[5]).Y(), new KFZ(((QC1)sequence[1]).Y(), ((QC1)sequence[2]).Y(), ((QC1)sequence[3]).Y()));
    }
   }
   else if (sequence.Count == 9) {
    if (uFq.AllIntegers(sequence) && ((QC1)sequence[0]).Y().Equals(kFt.d)) {
     kFr rsaKey = kFr.O(sequence);
     result = new HF5(rsaKey.e(), rsaKey.N(), rsaKey.Y(), rsaKey.M(), rsaKey.T(), rsaKey.K(), rsaKey.I(), rsaKey.V());
    }
   }
   else if (sequence.Count == 4 && sequence[3] is UCX && sequence[2] is UCX) {
    JFr ecKey = JFr.n(sequence);
    XFZ parameters = XFZ.b(pFg.v(ecKey.u()));
    result = new sFZ(YFP.O(-744841718), ecKey.JFriFN(), parameters);
   }
  }
  else {
   NFq reader = new NFq(uFq.Magic, data);
   string cipherName = reader.t();
   // This must match the string that v writes first; the two fields after it are skipped.
   if (!YFP.O(-745916025).Equals(cipherName))
    throw new InvalidOperationException(YFP.O(-744820852));
   reader.m();
   reader.m();
   if (reader.c() != 1)
    throw new InvalidOperationException(YFP.O(-744820881));
   gFq.n(reader.B());
   byte[] privateBlob = reader.b();
   if (reader.e())
    throw new InvalidOperationException(YFP.O(-744820919));
   NFq blobReader = new NFq(privateBlob);
   int firstCheck = blobReader.c();
   int secondCheck = blobReader.c();
   if (firstCheck != secondCheck)
    throw new InvalidOperationException(YFP.O(-744820971));
   string keyType = blobReader.t();
   if (YFP.O(-744820773).Equals(keyType))
   {
    blobReader.m();
    byte[] keyBytes = blobReader.B();
    if (keyBytes.Length != LFZ.d + fFZ.d)
     throw new InvalidOperationException(YFP.O(-744821531));
    result = new LFZ(keyBytes, 0);
   }
   else if (keyType.StartsWith(YFP.O(-744821555))) {
    // An unknown curve name throws here through the ?? throw expression, before any curve lookup.
    mF3 curveId = MFq.u(blobReader.t()) ?? throw new InvalidOperationException(YFP.O(-744821583) + keyType);
    sFg curve = MFq.m(curveId);
    if (curve == null)
     throw new InvalidOperationException(YFP.O(-744821589) + curveId);
    blobReader.m();
    result = new sFZ(blobReader.g(), new FFZ(curveId, curve));
   }
   else if (keyType.StartsWith(YFP.O(-744821617)))
   {
    TFq modulus = blobReader.g();
    TFq publicExponent = blobReader.g();
    TFq privateExponent = blobReader.g();
    TFq coefficient = blobReader.g();
    TFq p = blobReader.g();
    TFq q = blobReader.g();
    // The coefficient is read fourth but passed last to HF5, after p, q and the two values derived
    // from the private exponent.
    TFq pMinusOne = p.O3(kFt.v);
    TFq qMinusOne = q.O3(kFt.v);
    TFq exponentP = privateExponent.m3(pMinusOne);
    TFq exponentQ = privateExponent.m3(qMinusOne);
    result = new HF5(modulus, publicExponent, privateExponent, p, q, exponentP, exponentQ, coefficient);
   }
   // This runs for every type string, including one that matched no branch; in that case result
   // stays null and c fails at the end.
   blobReader.m();
   if (blobReader.e())
    throw new ArgumentException(YFP.O(-744821635));
  }
  if (result != null)
   return result;
  throw new ArgumentException(YFP.O(-744821689));
 }
 private static bool AllIntegers(NCX sequence) {
  for (int i = 0; i < sequence.Count; ++i) {
   if (!(sequence[i] is QC1))
    return false;
  }
  return true;
 }
}
