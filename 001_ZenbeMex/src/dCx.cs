/*
 * Collects up to three disposable scopes over one document, chosen by cCx flags, behind a single
 * IDisposable whose Dispose releases them in reverse creation order. The factory v requests all
 * three, c drops First and t drops Second.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System;
using ZenbeMex;

using SkiaSharp;




using System.Linq;



internal sealed class dCx : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<IDisposable> scopes = new List<IDisposable>();

		internal dCx(DocumentBase document, cCx flags)
		{
			if ((flags & cCx.First) != 0)
			{
				this.scopes.Add(new tCx(document));
			}
			if ((flags & cCx.Second) != 0)
			{
				this.scopes.Add(new vCx(document));
			}
			if ((flags & cCx.Third) != 0)
			{
				this.scopes.Add(new ZCb(document));
			}
		}

		internal static IDisposable v(DocumentBase document)
		{
			return new dCx(document, cCx.First | cCx.Second | cCx.Third);
		}

		internal static IDisposable c(DocumentBase document)
		{
			return new dCx(document, cCx.Second | cCx.Third);
		}

		internal static IDisposable t(DocumentBase document)
		{
			return new dCx(document, cCx.First | cCx.Third);
		}

		public void Dispose()
		{
			// Iterating backward disposes ZCb, then vCx, then tCx, so later scopes end before
			// earlier ones.
			for (int i = this.scopes.Count - 1; i >= 0; i--)
			{
				this.scopes[i].Dispose();
			}
		}
	}
