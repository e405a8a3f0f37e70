/*
 * Saves the document held by a WordsSignSession, taking the format and password from the session's
 * load and save options. Save2 opens an output stream from the session's output provider, using an
 * extension that depends on password protection, and then calls Save3; Save4 calls Save3 with a
 * caller-supplied stream. Save3 writes the document, assigns the stream to the session, and clears
 * the session's document whether or not saving succeeded.
 */
using System.IO;
using ZenbeMex.Saving;

internal sealed class WordsDocumentSaver : SingletonBase<WordsDocumentSaver>, ISaveHandler
{
    private int saveMode;

    public WordsDocumentSaver()
    {
    }

    public int SaveMode
    {
        get
        {
            return saveMode;
        }
        set
        {
            saveMode = value;
        }
    }

    public object Save4(Stream streamIn, SignatureOperation operation)
    {
        return Save3(streamIn, operation, false);
    }

    public object Save2(SignatureOperation operation)
    {
        object result = null;
        // Any other operation type gets null back, and no stream is created.
        if (operation is WordsSignSession)
        {
            WordsSignSession wordsSession = operation as WordsSignSession;
            bool isPasswordProtected = !string.IsNullOrEmpty(SignOptionsMapper.ResolvePassword(wordsSession.GetLoadOptions(), wordsSession.GetSaveOptions()));
            string extension = GalnoRas.Signature.Options.WordsSaveOptions.ResolveFileExtension(wordsSession.GetLoadOptions(), wordsSession.GetSaveOptions(), isPasswordProtected);
            Stream streamOut = wordsSession.GetOutputProvider().CreateStream(extension);
            result = Save3(streamOut, operation, false);
        }
        return result;
    }

    public object Save3(Stream streamIn, SignatureOperation operation, object loadEncoding)
    {
        WordsSignSession wordsSession;

        // operation must be a WordsSignSession; otherwise wordsSession is null and reading
        // Document throws NullReferenceException.
        wordsSession = operation as WordsSignSession;
        if (wordsSession.Document != null)
        {
            ZenbeMex.SaveFormat saveFormat;
            ZenbeMex.Saving.OoxmlSaveOptions saveOptions;

            string password = SignOptionsMapper.ResolvePassword(wordsSession.GetLoadOptions(), wordsSession.GetSaveOptions());
            bool isPasswordProtected = !string.IsNullOrEmpty(password);
            saveFormat = GalnoRas.Signature.Options.WordsSaveOptions.ResolveSaveFormat(wordsSession.GetLoadOptions(), wordsSession.GetSaveOptions(), isPasswordProtected);

            try
            {
                // A non-empty password has to be carried by OoxmlSaveOptions; without one the
                // format alone is enough.
                if (isPasswordProtected)
                {
                    saveOptions = new ZenbeMex.Saving.OoxmlSaveOptions(saveFormat);
                    saveOptions.Password = password;
                    saveOptions.SaveFormat = saveFormat;
                    wordsSession.Document.Save(streamIn, saveOptions);
                    wordsSession.AssignStream(streamIn);
                }
                else
                {
                    wordsSession.Document.Save(streamIn, saveFormat);
                    wordsSession.AssignStream(streamIn);
                }
            }
            finally
            {
                // Because the document is cleared in finally, it cannot be saved again, even after
                // a failed save.
                wordsSession.Document = null;
                wordsSession.SetDocument(null);
            }

        }

        return wordsSession;
    }
}
