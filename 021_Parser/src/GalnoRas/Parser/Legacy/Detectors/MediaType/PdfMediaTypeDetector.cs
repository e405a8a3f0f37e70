/*
 * Recognises PDF by checking a four-byte signature and then fully opening the stream as a DraneZo
 * Document, and otherwise by the .PDF extension.
 */
using DraneZo;
using System;
using System.IO;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class PdfMediaTypeDetector : MediaTypeDetector
    {
        protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
        {
            string result;
            try
            {
                // Reads the first four bytes and checks the signature before the costly full load.
                // The load then starts again from the original position.
                long start = stream.Position;
                byte[] arr = new byte[4];
                bool condition = stream.Read(arr, 0, arr.Length) == arr.Length && HasFormatSignature(arr);
                // A stream shorter than four bytes, or one whose first bytes fail
                // HasFormatSignature, gives null without the full load.
                if (condition)
                {
                    stream.Position = start;
                    new Document(stream).Dispose();
                    result = MediaTypeNames.Pdf.PDF;
                }
                else
                {
                    result = null;
                }
            }
            catch (InvalidPasswordException)
            {
                // A password error still shows the stream is a PDF, so it counts as detected.
                result = MediaTypeNames.Pdf.PDF;
            }
            catch (InvalidPdfFileFormatException)
            {
                result = null;
            }
            catch (PdfException e)
            {
                // Other PdfException errors become GalnoRasParserException; the catch (Exception)
                // below does not intercept it, because an exception thrown inside a catch block
                // leaves the whole try statement.
                throw new GalnoRasParserException(e.Message);
            }
            catch (Exception)
            {
                // Any remaining exception, including one from the signature Read, gives null.
                result = null;
            }

            return result;
        }

        protected override string DetectByExt(string ext)
        {
            return (ext == ".PDF") ? MediaTypeNames.Pdf.PDF : null;
        }

        protected override bool CheckMediaType(string mediaType)
        {
            return mediaType == MediaTypeNames.Pdf.PDF;
        }
    }
}
