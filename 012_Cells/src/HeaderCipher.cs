/// <summary>
/// Routes signing, verification and streaming encode/decode through one CreateTransform, which
/// checks the optional key pair, picks a mode byte and builds a SecureChannel from a
/// subclass-supplied HeaderFormat and a cipher. Apply and Verify ask for a partial transform and
/// feed wd into it before signing or checking. Encode and Decode return an unfed full transform.
/// </summary>
internal abstract class HeaderCipher : KeyedCipher {
  protected abstract byte GetVersion();

  protected abstract HeaderFormat CreateHeaderFormat(byte version);

  public override byte[] ApplyWithKey(BytePair wep, FlaggedEquatable salt, byte[] wd) {
    ByteSink stream;
    // Only signing wraps salt with bect.nrt(); verification passes salt unwrapped.
    stream = CreateTransform(wep, true, true, (CipherParameters)new AuthOptionsWrapper((CipherParameters)salt, bect.nrt()));
    // Without a key pair only offset 16, count 20 of wd is appended.
    if (!(wep == null)) stream.AppendBytes(wd, 0, wd.Length);
    else stream.AppendBytes(wd, 16, 20);
    return stream.Sign();
  }

  public override bool VerifyWithKey(BytePair wep, byte[] data, FlaggedEquatable salt, byte[] wd) {
    ByteSink stream;
    stream = CreateTransform(wep, true, false, (CipherParameters)salt);
    if (!(wep == null)) stream.AppendBytes(wd, 0, wd.Length);
    else stream.AppendBytes(wd, 16, 20);
    return stream.Verify(data);
  }

  public override ByteSink EncodeWithKey(BytePair wep, FlaggedEquatable salt) {
    HeaderCipher a = this;
    return a.CreateTransform(wep, false, true, (CipherParameters)salt);
  }

  public override ByteSink DecodeWithKey(BytePair wep, FlaggedEquatable salt) {
    HeaderCipher a = this;
    return a.CreateTransform(wep, false, false, (CipherParameters)salt);
  }

  protected virtual CipherParameters CreateCipherParameters(bool encrypt, CipherParameters salt) {
    CipherParameters result = salt;
    return result;
  }

  protected virtual ByteSink CreateTransform(BytePair wep, bool partial, bool encrypt, CipherParameters salt) {
    // The presence of wep must agree with StreamIO.azeb(bect), and its Second() must equal
    // GetVersion().
    if (wep != null != StreamIO.azeb(bect)) {
      throw new System.InvalidOperationException();
    }
    if (!(wep == null || wep.Second() == GetVersion())) {
      throw new System.InvalidOperationException();
    }
    // Mode 2 is used when there is no key pair; otherwise it is wep.First().
    byte mode = wep == null ? (byte)2 : wep.First();
    BlockCipher cbc;
    if (!partial) cbc = StreamIO.azea(mode);
    else cbc = new Digest2();
    SecureChannel stream = new SecureChannel(CreateHeaderFormat(mode), cbc);
    ((ByteSink)stream).Configure(encrypt, CreateCipherParameters(encrypt, salt));
    return stream;
  }
}
