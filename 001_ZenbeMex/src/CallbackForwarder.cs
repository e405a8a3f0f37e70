/*
 * Lets a cancellation token stop document loading, saving, page layout, field updating and
 * resource loading at their next progress report, without losing caller callbacks. Each Attach
 * method saves the callback already set on the options or document and puts this object in its
 * place. Each Notify throws OperationCanceledException once cancellation is requested. Otherwise
 * it passes the args on to the saved callback, if there was one. An operation reports to this
 * object only if it reads its options after the matching Attach call.
 */
using System;
using System.Diagnostics;
using System.Threading;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Loading;
using ZenbeMex.Saving;

internal sealed class CallbackForwarder : IDocumentLoadingCallback, IDocumentSavingCallback, IPageLayoutCallback, IFieldUpdatingProgressCallback, IResourceLoadingCallback
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IDocumentLoadingCallback loadingCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IDocumentSavingCallback savingCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IPageLayoutCallback pageLayoutCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IFieldUpdatingProgressCallback fieldUpdatingCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IResourceLoadingCallback resourceLoadingCallback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CancellationToken cancellationToken;

	public CallbackForwarder(CancellationToken token)
	{
		cancellationToken = token;
	}

	void IDocumentLoadingCallback.Notify(DocumentLoadingArgs args)
	{
		// The check comes before forwarding, so once cancellation is requested the caller's
		// callback never sees these args; the operation unwinds through the exception instead.
		ThrowIfCancelled(StringTable.cgza(1246939410));
		// The saved callback is null when the options had none before AttachLoadCallbacks; the
		// check is then the only work done here.
		if (loadingCallback != null)
		{
			loadingCallback.Notify(args);
		}
	}

	void IDocumentSavingCallback.Notify(DocumentSavingArgs args)
	{
		ThrowIfCancelled(StringTable.cgza(1246939349));
		if (savingCallback != null)
		{
			savingCallback.Notify(args);
		}
	}

	void IPageLayoutCallback.Notify(PageLayoutCallbackArgs args)
	{
		ThrowIfCancelled(StringTable.cgza(1246939273));
		if (pageLayoutCallback != null)
		{
			pageLayoutCallback.Notify(args);
		}
	}

	void IFieldUpdatingProgressCallback.Notify(FieldUpdatingProgressArgs args)
	{
		ThrowIfCancelled(StringTable.cgza(1246939204));
		if (fieldUpdatingCallback != null)
		{
			fieldUpdatingCallback.Notify(args);
		}
	}

	ResourceLoadingAction IResourceLoadingCallback.ResourceLoading(ResourceLoadingArgs args)
	{
		// If cancellation is requested, `return Skip` is chosen but the finally block still runs
		// and throws, so the caller gets OperationCanceledException, not Skip.
		try
		{
			if (cancellationToken.IsCancellationRequested)
			{
				return ResourceLoadingAction.Skip;
			}
		}
		finally
		{
			// The token is checked again here. A cancellation that arrives between the two checks
			// still throws before any caller callback runs.
			ThrowIfCancelled(StringTable.cgza(1246941177));
		}
		if (resourceLoadingCallback != null)
		{
			return resourceLoadingCallback.ResourceLoading(args);
		}
		// Default is the answer when no resource callback was set before attaching.
		return ResourceLoadingAction.Default;
	}

	public void AttachLoadCallbacks(LoadOptions options)
	{
		// The previous callbacks are read before the options are overwritten. Reversing these
		// lines would make the forwarder save itself and forward to itself endlessly.
		loadingCallback = options.ProgressCallback;
		resourceLoadingCallback = options.ResourceLoadingCallback;
		options.ProgressCallback = this;
		options.ResourceLoadingCallback = this;
	}

	public void AttachSaveCallback(SaveOptions options)
	{
		// Only the progress callback is wrapped for saving; SaveOptions exposes no resource
		// callback here.
		savingCallback = options.ProgressCallback;
		options.ProgressCallback = this;
	}

	public void AttachLayoutCallbacks(Document document)
	{
		LayoutOptions layoutOptions = document.LayoutOptions;
		FieldOptions fieldOptions = document.FieldOptions;
		// Both document-level callbacks are saved and replaced the same way as the option
		// callbacks above. The replacement stays on the document after the operation ends.
		this.pageLayoutCallback = layoutOptions.Callback;
		this.fieldUpdatingCallback = fieldOptions.FieldUpdatingProgressCallback;
		layoutOptions.Callback = this;
		fieldOptions.FieldUpdatingProgressCallback = this;
	}

	private void ThrowIfCancelled(string message)
	{
		CancellationToken token = cancellationToken;
		if (token.IsCancellationRequested)
		{
			// The token is passed into the exception, so a catch block can tell which token caused
			// the cancellation.
			throw new OperationCanceledException(message, token);
		}
	}
}
