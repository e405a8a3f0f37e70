/*
 * Presents a DicomImage payload as a paged document. Load reads the UseNativeImage choice from
 * HTML or view-info options and then runs the base load, and LoadDocument hands its arguments to
 * the resource host. CountPages and GetPages apply the same rule: when PageCount() and the
 * native-image flag are both true the image is one page sized to the whole payload, otherwise each
 * frame of the payload becomes its own page. CreateViewInfo pairs that page list with the
 * PageCount() flag.
 */
using System.Collections.Generic;
using System.Threading;
using SelneNo.FileFormats.Dicom;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal sealed class DicomImageHandler : DocumentViewerBase<DicomImage>
{
	/// <summary>
	/// False until Load sees HtmlViewOptions or ViewInfoOptions; other option types leave the
	/// current value unchanged.
	/// </summary>
	private bool useNativeImage;

	public DicomImageHandler(ILogger logger) : base(logger)
	{
	}

	private bool GetUseNativeImage()
	{
		return this.useNativeImage;
	}

	private void SetUseNativeImage(bool value)
	{
		this.useNativeImage = value;
	}

	protected override int CountPages()
	{
		// A single page results only when PageCount() and native-image mode are both true;
		// GetPages uses the same test, so the count and the page list agree.
		bool flag = !this.PageCount() || !this.GetUseNativeImage();
		if (flag)
		{
			return this.Payload().PageCount;
		}
		return 1;
	}

	public PageOrientation GetOrientation()
	{
		// Compares payload width and height: 300 by 400 gives Portrait, 400 by 300 Landscape, and
		// 512 by 512 Square.
		bool flag = this.Payload().Width < this.Payload().Height;
		if (flag)
		{
			return PageOrientation.Portrait;
		}
		bool flag2 = this.Payload().Width > this.Payload().Height;
		if (flag2)
		{
			return PageOrientation.Landscape;
		}
		return PageOrientation.Square;
	}

	protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
	{
		// This handler, the load options, the view options and the token go to the host as one
		// array, in that order.
		object[] args = new object[4];
		args[0] = this;
		args[1] = loadOptions;
		args[2] = viewOptions;
		args[3] = cancellationToken;
		ResourceHost.GetHost().Execute(ResourceHost.GetResourceStream(), "", args);
	}

	protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
	{
		List<Page> pages = this.GetPages();
		return new ViewInfo(this.PageCount(), pages);
	}

	public override void Load(BaseViewOptions viewOptions)
	{
		bool flag = viewOptions is HtmlViewOptions;
		if (flag)
		{
			this.SetUseNativeImage((viewOptions as HtmlViewOptions).GetUseNativeImage());
		}
		else
		{
			bool flag2 = viewOptions is ViewInfoOptions;
			if (flag2)
			{
				this.SetUseNativeImage((viewOptions as ViewInfoOptions).GetUseNativeImage());
			}
		}
		base.Load(viewOptions);
	}

	private List<Page> GetPages()
	{
		List<Page> list = new List<Page>();
		bool flag = !this.PageCount();
		if (flag)
		{
			this.AddAllPages(list);
		}
		else
		{
			bool useNativeImage = this.GetUseNativeImage();
			if (useNativeImage)
			{
				list.Add(new Page(1, true, this.Payload().Width, this.Payload().Height));
			}
			else
			{
				this.AddAllPages(list);
			}
		}
		return list;
	}

	private void AddAllPages(List<Page> pages)
	{
		int num = 1;
		// Numbers pages from 1 in the order the payload enumerates its frames, each page sized to
		// its own frame.
		foreach (SelneNo.Image image in this.Payload().Pages)
		{
			pages.Add(new Page(num, true, image.Width, image.Height));
			num++;
		}
	}
}
