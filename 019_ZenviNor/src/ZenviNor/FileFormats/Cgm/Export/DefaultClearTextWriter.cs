/*
 * Writes CGM commands as text through a StreamWriter, keeping lines near 80 characters. A command
 * passed to WriteCommand writes itself by calling Write and WriteLine on this writer, and Info
 * messages raised meanwhile are tagged with that command. Write hands text containing the line
 * delimiter to SplitLines and overlong text to SplitLine. SplitLine breaks at whitespace where it
 * can, and currentLineLength counts characters since the last line end.
 */
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZenviNor.FileFormats.Cgm.Export
{
    public class DefaultClearTextWriter : IClearTextWriter, IDisposable
    {
        /// <summary>
        /// Target width in characters; single characters and delimiters may still go past it.
        /// </summary>
        private const int MAX_LINE_LENGTH = 80;

        /// <summary>
        /// WriteLine appends this to end a line, and Write splits any longer text containing it
        /// into separate lines.
        /// </summary>
        private static readonly string CHARACTER_DELIMITER = ResourceStrings2.GetString(-923330412);

        private static readonly string COMMAND_DELIMITER = ResourceStrings2.GetString(-923309886);

        private static readonly string WHITESPACE = ResourceStrings2.GetString(-923334665);

        public DefaultClearTextWriter(Stream stream)
        {
            this.stream = new StreamWriter(stream);
        }

        private readonly StreamWriter stream;

        private readonly List<Message> messages = new List<Message>();

        private Command currentCommand;
        private bool disposed = false;
        /// <summary>
        /// WriteLine and the fallback in SplitLine reset this to 0.
        /// </summary>
        private int currentLineLength;

        public IEnumerable<Message> Messages => this.messages;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing the StreamWriter flushes pending text and closes the stream given to the
        /// constructor.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
                return;

            if (disposing)
            {
                this.stream.Dispose();
            }

            disposed = true;
        }

        public void WriteLine(string line)
        {
            this.Write(line);
            this.Write(CHARACTER_DELIMITER);
            this.currentLineLength = 0;
        }

        /// <summary>
        /// currentCommand is set only while the command writes itself, and it is cleared to null
        /// afterwards rather than restored.
        /// </summary>
        public void WriteCommand(Command command)
        {
            this.currentCommand = command;
            command.WriteAsClearText(this);
            this.currentCommand = null;
        }

        /// <summary>
        /// When text would pass the width, a delimiter or single character is written anyway
        /// without being counted, and longer text goes to SplitLine. Empty text writes nothing.
        /// </summary>
        public void Write(string text)
        {
            if (text.Contains(CHARACTER_DELIMITER) && text.Length > 1)
            {
                SplitLines(text);
                return;
            }

            if (this.currentLineLength + text.Length > MAX_LINE_LENGTH)
            {
                if (text == CHARACTER_DELIMITER || text == COMMAND_DELIMITER || text.Length == 1)
                {
                    this.stream.Write(text);
                }
                else
                {
                    this.SplitLine(text);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(text))
                {
                    this.stream.Write(text);
                    this.currentLineLength += text.Length;
                }

            }

        }

        /// <summary>
        /// Breaks at the last whitespace within the remaining room, unless a quote follows it. It
        /// then tries the last delimiter within room, then the first whitespace or delimiter
        /// anywhere. The piece before the break becomes a line, and the rest, still starting with
        /// the whitespace, is kept. With no break after position 0, the whole text ends the line.
        /// </summary>
        private void SplitLine(string line)
        {
            while (this.currentLineLength + line.Length > MAX_LINE_LENGTH && line.Length > 0)
            {
                var whitespacePosition = line.LastIndexOf(WHITESPACE, MAX_LINE_LENGTH - this.currentLineLength);
                if (whitespacePosition > 0)
                {
                    if (line.Length > whitespacePosition + 1 && line[whitespacePosition + 1] == '\'')
                    {
                        whitespacePosition = -1;
                    }
                }
                if (whitespacePosition == -1)
                {
                    whitespacePosition = line.LastIndexOf(CHARACTER_DELIMITER, MAX_LINE_LENGTH - this.currentLineLength);
                }
                if (whitespacePosition == -1)
                {
                    whitespacePosition = line.IndexOf(WHITESPACE);
                }
                if (whitespacePosition == -1)
                {
                    whitespacePosition = line.IndexOf(CHARACTER_DELIMITER);
                }
                if (whitespacePosition > 0)
                {
                    var item = line.Substring(0, whitespacePosition);
                    line = line.Substring(whitespacePosition);
                    this.WriteLine(item);
                }
                else
                {
                    this.stream.Write(line);
                    this.stream.Write(CHARACTER_DELIMITER);
                    this.currentLineLength = 0;
                    line = string.Empty;
                }
            }
            this.Write(line);
        }

        private void SplitLines(string text)
        {
            // Empty pieces are kept, so a trailing delimiter leaves an empty last piece that Write
            // ignores; every earlier piece ends its own line.
            var texts = text.Split(new[] { CHARACTER_DELIMITER }, StringSplitOptions.None);
            var index = 0;
            while (index < texts.Length - 1)
            {
                this.WriteLine(texts[index]);
                index++;
            }
            this.Write(texts[texts.Length - 1]);
        }

        /// <summary>
        /// Tags the message with the current command's class, id and text, or with DelimiterElement
        /// and id 0 when no command is being written.
        /// </summary>
        public void Info(string message)
        {
            if (this.currentCommand != null)
            {
                this.messages.Add(new Message(Severity.Info, this.currentCommand.ElementClass, this.currentCommand.ElementId, message, this.currentCommand.ToString()));
            }
            else
            {
                this.messages.Add(new Message(Severity.Info, ClassCode.DelimiterElement, 0, message, string.Empty));
            }
        }
    }
}
