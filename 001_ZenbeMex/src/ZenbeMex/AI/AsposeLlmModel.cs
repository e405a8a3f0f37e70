/*
 * Implements an AI model on top of a locally loaded language-model preset. Every operation is
 * turned into a text prompt and sent through a single client, which GetClient creates lazily from
 * the preset on the first prompt and Dispose releases. Summaries are built as new documents from
 * the model's reply. Translation sends the whole document text once, then translates only the runs
 * picked from the reply one at a time, keeping each run's surrounding whitespace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

namespace ZenbeMex.AI
{
	public sealed class AsposeLlmModel : AiModel, IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string modelPresetName;

		/// <summary>
		/// Null until the first prompt, and again after Dispose; GetClient rebuilds it on demand.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object client;

		/// <summary>
		/// Always reads as empty, and assignments are ignored.
		/// </summary>
		public override string Url
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		protected override string Name => modelPresetName;

		[SpecialName]
		internal override string GetBaseAddress()
		{
			return string.Empty;
		}

		[SpecialName]
		internal override string GetApiKey()
		{
			return string.Empty;
		}

		[SpecialName]
		internal override string GetModelName()
		{
			return string.Empty;
		}

		[SpecialName]
		internal override OrderedStringMap CreateRequestOptions()
		{
			return new OrderedStringMap();
		}

		/// <summary>
		/// Only the preset name is stored here; the preset is not loaded until a prompt is sent.
		/// </summary>
		public AsposeLlmModel(string presetName)
		{
			ArgumentGuard.NotNull(presetName, "presetName");
			modelPresetName = presetName;
		}

		public override Document Summarize(Document sourceDocument, SummarizeOptions options = null)
		{
			ArgumentGuard.NotNull(sourceDocument, "sourceDocument");
			string sourceText = sourceDocument.ToString(SaveFormat.Text);
			Document result = DocumentHelper.CreateFromText(SummarizeText(sourceText, options));
			result.GetFeatureTracker().Register(HandlerInfo.AiProcessing);
			return result;
		}

		/// <summary>
		/// Each document's plain text is followed by a line break, and all of them go out as one
		/// prompt, so an empty array sends a prompt with empty input text.
		/// </summary>
		public override Document Summarize(Document[] sourceDocuments, SummarizeOptions options = null)
		{
			ArgumentGuard.NotNull(sourceDocuments, "sourceDocuments");
			StringBuilder stringBuilder = new StringBuilder();
			foreach (Document document in sourceDocuments)
			{
				stringBuilder.AppendLine(document.ToString(SaveFormat.Text));
			}
			Document result = DocumentHelper.CreateFromText(SummarizeText(stringBuilder.ToString(), options));
			result.GetFeatureTracker().Register(HandlerInfo.AiProcessing);
			return result;
		}

		public override Document Translate(Document sourceDocument, Language targetLanguage)
		{
			ArgumentGuard.NotNull(sourceDocument, "sourceDocument");
			// Works on a clone, so the caller's document is never modified, even when the model's
			// reply is rejected.
			Document document = sourceDocument.Clone();
			document.JoinRunsWithSameFormatting();
			NodeCollection nodeCollection = new NodeCollection(document, new FieldCodeFilter(), true);
			List<Node> list = nodeCollection.ToNodeList();
			// With no matching nodes, the clone is returned unchanged and no prompt is sent.
			if (list.Count == 0)
			{
				return document;
			}
			document.GetFeatureTracker().Register(HandlerInfo.AiProcessing);
			DocumentHelper.PrepareRuns(list);
			string sourceText = DocumentHelper.JoinRunTexts(list);
			// Trailing CR/LF is stripped so that a reply consisting of the marker entry plus a
			// newline still matches the comparison below.
			string text = TranslateText(sourceText, targetLanguage).TrimEnd(new char[2] { '\r', '\n' });
			// The same table entry is passed into the prompt in TranslateText; a reply equal to it
			// leaves the clone untouched.
			if (text == StringTable.Get(1247173729))
			{
				return document;
			}
			// The split reply and the last node index produce the positions of the runs to
			// process; each listed node is cast to Run.
			IndexList indexList = DocumentHelper.GetUntranslatedIndices(DocumentHelper.SplitTranslation(text, list), list.Count - 1);
			for (int i = 0; i < indexList.GetCount(); i++)
			{
				TranslateRun((Run)list[indexList[i]], targetLanguage);
			}
			return document;
		}

		private void TranslateRun(Run run, Language target)
		{
			// Runs with no letter or digit, such as pure whitespace or punctuation, are skipped
			// without a prompt.
			if (StringHelper.IndexOfLetterOrDigit(run.Text) == -1)
			{
				return;
			}
			// For a run text of "  Hello, ", the core is "Hello,", the prefix is two spaces and
			// the suffix is one space. The translated core is placed back between them.
			string text = run.Text.Trim();
			string text2 = run.Text.Substring(0, run.Text.IndexOf(text, StringComparison.Ordinal));
			string text3 = run.Text.Substring(text2.Length + text.Length);
			string text4 = TranslateFragment(text, target).Trim();
			// A reply matching the marker entry leaves the run's text as it was.
			if (text4 == StringTable.Get(1247173729))
			{
				return;
			}
			run.Text = text2 + text4 + text3;
		}

		internal override string CheckGrammar(string text, CheckGrammarOptions options)
		{
			StringBuilder stringBuilder = new StringBuilder("Correct grammar and spelling errors in the input text. ");
			if (options != null && options.ImproveStylistics)
			{
				stringBuilder.Append("Improve writing style by correcting syntax and removing redundancies, unnecessary repetitions, and wordiness. ");
			}
			stringBuilder.AppendFormat("Do not change author writing style in output text. Use {0} as source language.", StringTable.Get(1247173081));
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
			// The text is wrapped in input_text tags so the model can tell the instructions apart
			// from the content.
			stringBuilder.AppendLine("<input_text>" + text);
			stringBuilder.Append("</input_text>");
			return SendPrompt(stringBuilder.ToString());
		}

		public void Dispose()
		{
			if (client != null)
			{
				ClientFactory.Release(client);
				// Clearing the field makes repeated Dispose calls do nothing, and a later prompt
				// creates a new client.
				client = null;
			}
		}

		private string SummarizeText(string text, SummarizeOptions options)
		{
			string text2 = SummarizeOptions.GetLengthDescription(options);
			string text3 = string.Format("Please summarize input text in {0}. The summary must capture the main points and key ideas of the input text. Do not exclude any important information and do not summarize each paragraph.<input_text>{1}</input_text>", text2, text);
			return SendPrompt(text3);
		}

		private string TranslateText(string text, Language target)
		{
			string text2 = string.Format(StringTable.Get(1247172187), new object[] { DocumentHelper.GetLanguageName(target), StringTable.Get(1247173729), StringTable.Get(1247173097), text });
			return SendPrompt(text2);
		}

		private string TranslateFragment(string text, Language target)
		{
			string text2 = string.Format(StringTable.Get(1247171938), DocumentHelper.GetLanguageName(target), StringTable.Get(1247173729), text);
			return SendPrompt(text2);
		}

		private string SendPrompt(string text)
		{
			return ClientFactory.Send(GetClient(), text);
		}

		/// <summary>
		/// Creates the client once from the loaded preset and reuses it for all later prompts.
		/// </summary>
		private object GetClient()
		{
			if (client != null)
			{
				return client;
			}
			object preset = ClientFactory.LoadPreset(modelPresetName);
			client = ClientFactory.CreateClient(preset);
			return client;
		}

		internal override string SendChatMessages(List<ChatMessage> messages, ApiOperation operation)
		{
			throw new NotSupportedException("WriteHtml method is not supported by this model.");
		}
	}
}
