/*
 * Resolves a path through an IResourceProvider's storage and reports an error when the file is
 * missing. It then serves either a FileDescription built from the stored file's metadata or an
 * opened stream. Relative paths go through the virtual NormalizePath hook, which returns them
 * unchanged unless a subclass overrides it; absolute paths are used as given. Both public methods
 * resolve through ResolveFile, so they share the missing-file handling.
 */
using GalnoRas.Signature.Config;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Handler.Input;
using System;
using System.IO;

internal class FileInputHandler : IInputDataHandler
{
    private SignatureConfig config;
    private IResourceProvider fileSystem;

    /// <summary>
    /// Without an explicit provider, a new DefaultResourceProvider supplies the storage.
    /// </summary>
    public FileInputHandler(SignatureConfig config)
      : this(config, (IResourceProvider)new DefaultResourceProvider())
    {
    }

    public FileInputHandler(SignatureConfig config, IResourceProvider fileSystem)
    {
        this.SetConfig(config);
        this.SetFileSystem(fileSystem);
    }

    protected SignatureConfig GetConfig()
    {
        return this.config;
    }

    protected void SetConfig(SignatureConfig value)
    {
        this.config = value;
    }

    protected IResourceProvider GetFileSystem()
    {
        return this.fileSystem;
    }

    protected void SetFileSystem(IResourceProvider value)
    {
        this.fileSystem = value;
    }

    protected virtual string NormalizePath(string path)
    {
        return path;
    }

    /// <summary>
    /// The resolved path is looked up twice through GetFile, once for the Exists check and once for
    /// the returned source.
    /// </summary>
    protected DocumentSource ResolveFile(string path)
    {
        string resolvedPath = path;
        if (!this.GetFileSystem().GetStorage().IsAbsolutePath(resolvedPath))
            resolvedPath = this.NormalizePath(resolvedPath);
        if (!((FileStorage)this.GetFileSystem().GetStorage().GetFile(resolvedPath)).Exists)
            SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029203336), new object[1]
            {
                (object) resolvedPath
            });
        return this.GetFileSystem().GetStorage().GetFile(resolvedPath);
    }

    public FileDescription GetFileDescription(string uriString)
    {
        FileDescription fileDescription = new FileDescription(uriString);
        DocumentSource source = this.ResolveFile(uriString);
        // Name is taken from the source's GetDirectory value; the timestamp and size need the
        // source to be a FileStorage, or the casts throw.
        fileDescription.Name = source.GetDirectory();
        fileDescription.LastModified = ((FileStorage)source).LastWriteTime;
        fileDescription.Size = ((FileStorage)source).Length;
        // The extension check comes after the file is resolved, so a missing file is reported
        // before an empty extension.
        if (string.IsNullOrEmpty(fileDescription.Extension))
            SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029203072), new object[0]);
        return fileDescription;
    }

    public virtual Stream GetStream(string uriString)
    {
        Stream stream = (Stream)null;
        try
        {
            stream = this.ResolveFile(uriString).OpenStream();
        }
        catch (System.Exception ex)
        {
            // Any failure while resolving or opening, including the missing-file error, is routed
            // through SignatureErrors.ThrowException.
            SignatureErrors.ThrowException(ex);
        }
        return stream;
    }
}
