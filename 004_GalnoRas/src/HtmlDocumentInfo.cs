using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Aspose.Html;
using Aspose.Html.Collections;
using GalnoRas.Comparison.Interfaces;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

/// <summary>
/// Represents one HTML document prepared for comparison.
/// </summary>
internal sealed class HtmlDocumentInfo : IComparisonTarget2, IDocumentInfo, IDisposable
{
	/// <summary>
	/// Keeps a reference to the caller's stream; Dispose closes it.
	/// </summary>
	internal HtmlDocumentInfo(Stream stream)
	{
		Stream = stream;

		// The byte length is kept here and later reported as Size and added into the metered size
		// in CompareTo.
		m_Length = stream.Length;
		Document = new HTMLDocument(stream, string.Empty);
		TypeKeyProbe.Verify(Document, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);

		// Text nodes are wrapped before the head and body containers are built, so the containers
		// see the wrapped spans.
		ConfigureHead(Document.ChildNodes);

		// The order of the segments is head first, then body.
		List = new IComparisonContainer[]
			{
				new HtmlHeadNode(GetHead()),
				new BodyNode(GetBody())
			};
		Size = m_Length;
		PageCount = 1;
		FileType = FileType.HTML;
	}

	/// <summary>
	/// Creates HTML document using specified document path.
	/// </summary>
	/// <param name="path">Document path.</param>
	internal HtmlDocumentInfo(string path)
	{
		try
		{

			// The file is opened only to read its length; the document itself is loaded from the
			// path.
			using (Stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				m_Length = Stream.Length;
			}

			Document = new HTMLDocument(path);
			TypeKeyProbe.Verify(Document, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);

			ConfigureHead(Document.ChildNodes);

			List = new IComparisonContainer[]
				{
					new HtmlHeadNode(GetHead()),
					new BodyNode(GetBody())
				};
			Size = m_Length;
			PageCount = 1;
			FileType = FileType.HTML;
		}
		catch (Exception ex)
		{
			// The error is logged and then rethrown unchanged to the caller.
			LoggerHub.LogError(ex.Message, ex);
			throw;
		}
	}
	/// <summary>
	/// Gets the type of the document.
	/// </summary>
	/// <returns>
	/// Type of the document.
	/// </returns>
	public FileType FileType { get; set; }

	/// <summary>
	/// Gets count of pages in document.
	/// </summary>
	/// <returns>
	/// The count of pages.
	/// </returns>
	public Int32 PageCount { get; set; }

	/// <summary>
	/// Gets size of document in bytes.
	/// </summary>
	/// <returns> The size of docuemnt.</returns>
	public Int64 Size { get; set; }

	/// <summary>
	/// Gets list of PageInfo for current document.
	/// </summary>
	/// <returns>List of PageInfo.</returns>
	public List<PageInfo> PagesInfo { get; set; }

	public IComparisonResult CompareTo(IComparisonTarget2 comparable, CompareOptions options)
	{
		if (GalnoRas.Comparison.License.IsLicenseExpired)
		{
			// Combined byte size of both documents in megabytes, e.g. 1,048,576 + 2,097,152 bytes
			// gives 3.0.
			double actualSize = (m_Length + comparable.GetActualSize()) / (1024d * 1024d);
			GalnoRas.Comparison.Metered.RecordConsumptionQuantity(actualSize);
			GalnoRas.Comparison.Metered.RecordConsumptionUnits(actualSize);
			RuntimeBridge.GetInstance().Refresh();
		}

		IComparisonContainer[] first = List;
		IComparisonContainer[] second = comparable.Segments();

		LoggerHub.LogTrace("Start comparing documents.");

		ComparisonProcessor documentAssociation = new ComparisonProcessor();
		var changes = documentAssociation.CompareNodes(first, second, null, options);

		LoggerHub.LogTrace("End comparing documents.");
		return new HtmlCompareResult(options, changes);
	}

	/// <summary>
	/// Gets list of all sources wrapped in document.
	/// </summary>
	/// <returns>List of sources wrapped in document.</returns>
	public IComparisonContainer[] Segments()
	{
		return List;
	}

	/// <summary>
	/// Gets HEAD of the HTML document.
	/// </summary>
	internal HTMLHeadElement GetHead()
	{
		// Takes the first HEAD element; the cast yields null if it is not an HTMLHeadElement.
		return Document.GetElementsByTagName("HEAD")[0] as HTMLHeadElement;
	}

	/// <summary>
	/// Gets BODY of the HTML document.
	/// </summary>
	internal HTMLBodyElement GetBody()
	{
		return Document.Body as HTMLBodyElement;
	}

	/// <summary>
	/// Get text from document content.
	/// </summary>
	/// <returns>String representation of document content.</returns>
	public string GetText()
	{
		return GetBody().TextContent;
	}

	/// <summary>
	/// Gets size of document in bytes.
	/// </summary>
	/// <returns>
	/// The size of document.
	/// </returns>
	public Int64 GetActualSize()
	{
		return m_Length;
	}

	public void Dispose()
	{
		Stream.Dispose();
		Stream.Close();
	}

	/// <summary>
	/// Recursively wraps each non-blank text node outside SPAN and STYLE in a span of class
	/// comparisonWrappedSpan, and removes blank text nodes. Children are handled before the node
	/// itself. The span is appended at the end of the parent, so it moves after its former
	/// siblings.
	/// </summary>
	private void ConfigureHead(NodeList nodes)
	{
		for (int i = 0; i < nodes.Length; i++)
		{
			ConfigureHead(nodes[i].ChildNodes);

			if (nodes[i].NodeName == "#text" && nodes[i].ParentNode.NodeName != "SPAN"
				&& nodes[i].ParentNode.NodeName != "STYLE")
			{
				// True when any non-whitespace character remains after CR LF pairs are stripped.
				if (Regex.IsMatch(RemoveWhitespaces(nodes[i].TextContent), @"\S"))
				{
					HTMLElement a = CreateSpan();
					a.TextContent = nodes[i].TextContent;
					a.ClassName = "comparisonWrappedSpan";
					nodes[i].ParentNode.AppendChild(a);
					nodes[i].ParentNode.RemoveChild(nodes[i]);
				}
				else
				{
					nodes[i].ParentNode.RemoveChild(nodes[i]);
					// Steps back so the node that moved into this index after the removal is not
					// skipped.
					i--;
				}
			}
			else
			{
				ConfigureHead(nodes[i].ChildNodes);
			}
		}
	}

	private static string RemoveWhitespaces(string tc)
	{
		var value = tc;

		while (value.Contains("\r\n"))
		{
			value = value.Replace("\r\n", "");
		}
		return value;
	}

	/// <summary>
	/// Returns a new <see cref="HTMLElement" />.
	/// </summary>
	/// <returns>A new <see cref="HTMLElement" /> object.</returns>
	internal HTMLElement CreateSpan()
	{
		return Document.CreateElement("SPAN") as HTMLElement;
	}

	#region Members
	private readonly long m_Length;
	readonly HTMLDocument Document;

	readonly Stream Stream;
	readonly IComparisonContainer[] List;
	#endregion
}
