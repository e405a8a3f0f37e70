/*
 * Disposable conversion session that gives access to its loader, its convert options and its
 * document.
 */
using System;
using GalnoRas.Conversion.Options.Convert;

internal interface IConversionSession : IDisposable
{
	ConversionLoader Source();

	QuavaLioptions Options();

	IConvertibleDocument Session();
}
