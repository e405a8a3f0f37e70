/*
 * Turns documents into prompts for a model named by a preset and returns documents built from the
 * generated text. Summarize flattens documents to plain text, and CheckGrammar assembles its
 * prompt with a StringBuilder. Translate works on the runs of a cloned document: it sends them in
 * one prompt, then retranslates one at a time any run reported as missing from the reply. Every
 * prompt goes through CallApi(string), which passes it to SecureStore.Generate. That call uses a
 * model handle that is loaded on first use, cached in modelInformation, and released by Dispose.
 * The key, description, version and capability overrides return empty values, and ProcessNodes
 * always throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace ZenbeMex.AI
{
    /// <summary>
    /// Represents an Aspose LLM model.
    /// </summary>
    public sealed class AsposeLlmModel : AiModel, IDisposable
    {
        internal override string GetKey()
        {
            return string.Empty;
        }

        internal override string GetDescription()
        {
            return string.Empty;
        }

        internal override string GetVersion()
        {
            return string.Empty;
        }

        internal override StringMap GetCapabilities()
        {
            return new StringMap();
        }

        internal override string ProcessNodes(List<MessageContainer> messages, ApiOperation operation)
        {
            throw new NotSupportedException(StringTable2.Lookup(-2076740253));
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string presetName;
        /// <summary>
        /// Null until the first API call builds it, and set back to null by Dispose, so
        /// GetModelInformation can load it again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object modelInformation;
        /// <summary>
        /// Initializes a new instance of the <see cref="AsposeLlmModel"/> class 
        /// using the preset name.
        /// </summary>
        /// <param name="presetName">The name of the Aspose LLM preset.</param>
        public AsposeLlmModel(string presetName)
        {
            ArgumentGuard.Require(presetName, StringTable2.Lookup(-2076741200));
            this.presetName = presetName;
        }

        /// <summary>
        /// Does not supported by this implementation.
        /// </summary>
        public override string Url
        {
            get
            {
                return string.Empty;
            }
            // Assigned values are discarded, so Url always reads as an empty string.
            set
            {
            }
        }

        /// <summary>
        /// Gets the name of the model.
        /// </summary>
        protected override string Name
        {
            get
            {
                return presetName;
            }
        }

        /// <summary>
        /// Returns summarized document.
        /// </summary>
        /// <param name="sourceDocument">Source document for summarization.</param>
        /// <param name="options">Summarization options.</param>
        public override Document Summarize(Document sourceDocument, SummarizeOptions options = null)
        {
            ArgumentGuard.Require(sourceDocument, StringTable2.Lookup(-2076741209));

            // Only plain text is sent, so formatting is lost; the reply becomes a new document
            // that is marked as AI-generated.
            var text = sourceDocument.ToString(SaveFormat.Text);
            var summarizedDoc = PromptFormatter.CreateDocumentFromText(CallApi(text, options));
            summarizedDoc.GetOptions().Add(SectionOptionsId.AiGenerated);
            return summarizedDoc;
        }

        /// <summary>
        /// Returns summarized document.
        /// </summary>
        /// <param name="sourceDocuments">Source documents for summarization.</param>
        /// <param name="options">Summarization options.</param>
        public override Document Summarize(Document[] sourceDocuments, SummarizeOptions options = null)
        {
            ArgumentGuard.Require(sourceDocuments, StringTable2.Lookup(-2076741174));

            var text = new StringBuilder();
            foreach (var document in sourceDocuments)
            {
                // Each document's text ends with a line break; an empty array still calls the API,
                // with empty source text.
                text.AppendLine(document.ToString(SaveFormat.Text));
            }

            var summarizedDoc = PromptFormatter.CreateDocumentFromText(CallApi(text.ToString(), options));
            summarizedDoc.GetOptions().Add(SectionOptionsId.AiGenerated);
            return summarizedDoc;
        }

        /// <summary>
        /// Translates document to the specified language.
        /// </summary>
        /// <param name="sourceDocument">Source document for translation.</param>
        /// <param name="targetLanguage">Destination language.</param>
        public override Document Translate(Document sourceDocument, Language targetLanguage)
        {
            ArgumentGuard.Require(sourceDocument, StringTable2.Lookup(-2076741209));

            // All edits go into the clone, so the caller's document stays unchanged.
            var doc = sourceDocument.Clone();

            // Concatenate adjacent runs with identical text formatting in a document.
            doc.JoinRunsWithSameFormatting();
            var editor = new NodeCollection(doc, new RunQuery(), true);
            var runs = editor.GetNodeList();
            // With no runs there is nothing to translate, and the clone is returned without the
            // AI-generated mark.
            if (runs.Count == 0)
            {
                return doc;
            }

            doc.GetOptions().Add(SectionOptionsId.AiGenerated);
            
            PromptFormatter.ReplaceNewLine(runs);
            
            var sourceText = PromptFormatter.GetTextFromNodes(runs);
            // Trailing CR and LF are trimmed so a final line break does not stop the reply from
            // matching the marker below, which is the same string given to the prompt.
            var text = CallApi(sourceText, targetLanguage).TrimEnd(new char[] { '\r', '\n' });
            if (text == StringTable2.Lookup(-2076738092))
            {
                return doc;
            }

            // JoinAnswers matches the reply against the runs, and GetMissingIndexes, given the
            // last index runs.Count - 1, lists the run indexes it reports as missing; each of
            // those runs is then translated with its own prompt.
            var diff = PromptFormatter.GetMissingIndexes(PromptFormatter.JoinAnswers(text, runs), runs.Count - 1);
            for (int i = 0; i < diff.GetCount(); i++)
            {
                CallToProcessTranslate((Run)runs[diff[i]], targetLanguage);
            }
            return doc;
        }

        private void CallToProcessTranslate(Run run, Language targetLanguage)
        {
            // A run that is empty or only whitespace is left untouched and costs no API call.
            if (StringHelper.IndexOfNonWhiteSpace(run.Text) == -1)
            {
                return;
            }
            var text = run.Text.Trim();
            // For Text "  Hi \n", text is "Hi", front is "  " and back is " \n"; since text is
            // trimmed, its first occurrence starts at the first non-whitespace character.
            var front = run.Text.Substring(0, run.Text.IndexOf(text, StringComparison.Ordinal));
            var back = run.Text.Substring(front.Length + text.Length);
            var answer = CallApiForSentence(text, targetLanguage).Trim();
            // When the reply is the marker string, the run keeps its original text.
            if (answer == StringTable2.Lookup(-2076738092))
            {
                return;
            }
            // Restore the leading and trailing whitespace the run had before the translation
            run.Text = front + answer + back;
        }

        internal override string CheckGrammar(string text, CheckGrammarOptions options)
        {
            var sb = new StringBuilder(StringTable2.Lookup(-2076741124));
            // A null options skips the stylistics part, just as ImproveStylistics being false
            // does.
            if (options?.ImproveStylistics == true)
            {
                sb.Append(StringTable2.Lookup(-2076741541));
            }
            sb.AppendFormat(StringTable2.Lookup(-2076741517), StringTable2.Lookup(-2076752308));
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine(StringTable2.Lookup(-2076741400) + text);
            sb.Append(StringTable2.Lookup(-2076740837));
            // The prompt is the fixed opening, the optional stylistics part, a formatted line, a
            // blank line, the prefixed text, then a closing part.
            return CallApi(sb.ToString());
        }

        public void Dispose()
        {
            // The null check and reset make repeated Dispose calls do nothing; a later API call
            // would load the model again.
            if (modelInformation != null)
            {
                SecureStore.Close(modelInformation);
                modelInformation = null;
            }
        }

        // Create prompt for a document
        private string CallApi(string sourceText, SummarizeOptions options)
        {
            var operation = SummarizeOptions.GetSummarizeTypePrompt(options);
            // The summarize-type prompt derived from options fills the first template slot, and
            // the document text fills the second.
            var prompt = string.Format(StringTable2.Lookup(-2076740851), operation, sourceText);

            return CallApi(prompt);
        }

        // Create prompt for a run collection
        private string CallApi(string sourceText, Language targetLanguage)
        {
            var prompt =
                string.Format(StringTable2.Lookup(-2076740658),
                    new object[] { PromptFormatter.TargetLanguageNames(targetLanguage), StringTable2.Lookup(-2076738092), StringTable2.Lookup(-2076752292), sourceText });
            return CallApi(prompt);
        }

        // Create prompt for a single text
        private string CallApiForSentence(string sourceText, Language targetLanguage)
        {
            var prompt = string.Format(StringTable2.Lookup(-2076740907),
                PromptFormatter.TargetLanguageNames(targetLanguage), StringTable2.Lookup(-2076738092), sourceText);
            return CallApi(prompt);
        }

        private string CallApi(string prompt)
        {
            return SecureStore.Generate(GetModelInformation(), prompt);
        }

        // Create a new instance of the model information
        private object GetModelInformation()
        {
            // The handle is cached, so the definition is loaded and the model created once per
            // instance until Dispose.
            if (modelInformation != null)
            {
                return modelInformation;
            }

            var definition = SecureStore.LoadDefinition(presetName);
            modelInformation = SecureStore.CreateModel(definition);
            return modelInformation;
        }
    }
}
