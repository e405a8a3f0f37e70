/*
 * Turns a key object into an lFr by testing it against a chain of concrete types and taking the
 * first branch that matches. Most branches build a pFr from a gFx lookup on the key's v(), wrap
 * the key's bytes in HCX, and pass the options through. Some branches also pass extra bytes as a
 * fourth argument. An unmatched type throws ArgumentException.
 */
using System;

internal static class mFx
{
	/// <summary>
	/// Same as v with options left null.
	/// </summary>
	public static lFr d(oFf key)
	{
		return v(key, null);
	}

	public static lFr v(oFf key, MCX options)
	{
		// The tests run top to bottom, so a key that matches several types takes the first branch.
		// This branch and the fFS branch both serialize with jFS: once for the key and once for a
		// derived part, Q() here. The second array becomes the extra lFr argument, and format 1 is
		// fixed here.
		if (key is WFS compositeKey)
		{
			byte[] data = jFS.v().t(1).b(compositeKey).Y();
			byte[] data2 = jFS.v().t(1).b(compositeKey.Q()).Y();
			return new lFr(new pFr(zFr.Q3), (WC9)new HCX(data), options, data2);
		}
		if (key is fFS formattedKey)
		{
			// Unlike the composite case, the serialization format comes from the key itself.
			int format = formattedKey.T();
			byte[] data3 = jFS.v().t(format).b(formattedKey).Y();
			byte[] doc = jFS.v().t(format).b(formattedKey.L().u()).Y();
			return new lFr(new pFr(zFr.Q3), (WC9)new HCX(data3), options, doc);
		}
		if (key is vFx rawKey)
		{
			return new lFr(new pFr(gFx.l(rawKey.v())), (WC9)new HCX(rawKey.c()), options);
		}
		if (key is vF8 parameterizedKey)
		{
			parameterizedKey.t();
			pFr pFr4 = new pFr(gFx.X(((ZFa)parameterizedKey).v()));
			AFa pkcs = new AFa(parameterizedKey.c());
			// sFa receives a leading 0, then five fields read from the key, then the AFa built
			// from c().
			sFa sFa3 = new sFa(0, parameterizedKey.n(), parameterizedKey.B(), parameterizedKey.b(), parameterizedKey.m(), parameterizedKey.O(), pkcs);
			return new lFr(pFr4, sFa3, options);
		}
		if (key is tFS octetKey)
		{
			byte[] data4 = octetKey.c();
			return new lFr(new pFr(gFx.j(((dFS)octetKey).v())), (WC9)new HCX(data4), options);
		}
		if (key is sFb bufferKey)
		{
			byte[] buf = bufferKey.v();
			return new lFr(new pFr(gFx.y(((pFb)bufferKey).v())), (WC9)new HCX(buf), options);
		}
		if (key is OFb otherBufferKey)
		{
			byte[] buf2 = otherBufferKey.v();
			return new lFr(new pFr(gFx.f(((bFb)otherBufferKey).v())), (WC9)new HCX(buf2), options);
		}
		if (key is lF8 sequenceKey)
		{
			// Builds a four-element sequence: QC1.v, then b(), m() and O(), each wrapped in HCX.
			// sequenceKey.B() is passed as the extra argument.
			oC9 dERItem = new oC9(4);
			dERItem.B(QC1.v);
			dERItem.B(new HCX(sequenceKey.b()));
			dERItem.B(new HCX(sequenceKey.m()));
			dERItem.B(new HCX(sequenceKey.O()));
			return new lFr(new pFr(gFx.r(sequenceKey.v())), new kCX(dERItem), options, sequenceKey.B());
		}
		if (key is NF8 publicPartKey)
		{
			pFr objectPart = new pFr(gFx.i(publicPartKey.v()));
			YF8 publicPart = publicPartKey.K();
			return new lFr(objectPart, new HCX(publicPartKey.m()), options, publicPart.t());
		}
		if (key is kFa plainKey)
		{
			byte[] data5 = plainKey.t();
			return new lFr(new pFr(gFx.a(plainKey.v())), (WC9)new HCX(data5), options);
		}
		if (key is KFS hashKey)
		{
			pFr objectPart2 = new pFr(gFx.w(((MFS)hashKey).v()));
			byte[] data6 = hashKey.v();
			return new lFr(objectPart2, (WC9)new HCX(data6), options);
		}
		if (key is uFF extendedKey)
		{
			pFr objectPart3 = new pFr(gFx.k(extendedKey.v()));
			byte[] data7 = extendedKey.mFFiFc();
			return new lFr(objectPart3, (WC9)new HCX(data7), options);
		}
		// No branch matched; the message appends EFD.N(key).
		throw new ArgumentException(YFP.O(-744874451) + EFD.N(key));
	}
}
