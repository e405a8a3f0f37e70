/*
 * Provides building blocks for signing documents: variant wrappers that convert one another's
 * values by type id, a source descriptor pairing a file path or caller stream with per-operation
 * options, output handlers, stamp and text appliers, a resource resolver, evaluation-limit and
 * license checks, a Triple DES cipher and a position-encoded byte buffer. Each variant's Assign
 * copies the source's flags, switches on the source's TypeId() and casts the value into its own
 * field. SignatureSource constructors all chain through one private constructor that resets every
 * field before the public one sets a path or a stream. The DraneZo appliers walk the selected
 * pages of the context's document and raise progress once per page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using GalnoRas.Signature.Handler.Output;
using GalnoRas.Signature.Options;
using EncodedStrings = GalnoRas.Signature.u.a;

internal sealed class StateHolder
{
    private byte kind;
    private int count;
    private RecordBase record;

    public StateHolder()
    {
    }
}

/// <summary>
/// Variant holding one char, reported as type id 24.
/// </summary>
internal sealed class CharValue : Variant
{
    private char value;

    public CharValue()
    {
    }

    public char Value()
    {
        return this.value;
    }

    public void Value(char value)
    {
        this.value = value;
    }

    public override object ValueAsObject()
    {
        return this.Value();
    }

    /// <summary>
    /// Convert.ToChar accepts integral values in the char range and one-character strings; other
    /// inputs, such as a double, throw instead of being cast.
    /// </summary>
    public override void SetValue2(object value)
    {
        this.Value(Convert.ToChar(value));
    }

    public override int TypeId()
    {
        return 24;
    }

    /// <summary>
    /// Numeric sources are cast straight to char, so under the default unchecked context only the
    /// low 16 bits survive: an int of 65601 (0x10041) becomes 'A' (0x41).
    /// </summary>
    public override Variant Assign(Variant other)
    {
        this.Flags(other.Flags());
        switch (other.TypeId())
        {
            case 19:
                this.Value(Convert.ToChar(((BooleanVariant)other).Value()));
                break;
            case 8:
                this.Value((char)((IntegerVariant)other).Value());
                break;
            case 7:
                this.Value((char)((LongValue)other).Value());
                break;
            case 13:
                this.Value((char)((ShortValue)other).Value());
                break;
            case 2:
                this.Value((char)((UIntValue)other).GetValue());
                break;
            case 11:
                this.Value((char)((UInt64Value)other).Value());
                break;
            case 20:
                this.Value((char)((UShortValue)other).Value());
                break;
            case 15:
                // The native integer is narrowed to int before the char cast.
                this.Value((char)((int)(IntPtr)((IntPtrVariant)other).Value()));
                break;
            case 18:
                this.Value((char)((uint)((NativeUIntValue)other).Value()));
                break;
            case 5:
                this.Value(Convert.ToChar(((ObjectValue)other).Value()));
                break;
            case 4:
                this.Value((char)((SByteWrapper)other).Value());
                break;
            case 10:
                this.Value((char)((ByteVariant)other).ByteValue());
                break;
            case 24:
                this.Value(((CharValue)other).Value());
                break;
            case 22:
                this.Value(Convert.ToChar(((EnumValueHolder)other).Value3()));
                break;
            // Type ids without a case here, such as float (21) and double (12) that LongValue
            // accepts, throw ArgumentOutOfRangeException, and by that point this variant has
            // already taken the other's flags.
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    /// <summary>
    /// The copy gets the same char and flags, so changing it later leaves this instance alone.
    /// </summary>
    public override Variant Clone()
    {
        CharValue copy = new CharValue();
        copy.Value(this.value);
        copy.Flags(this.Flags());
        return copy;
    }
}

/// <summary>
/// Plain pair of a long and a string, each with a getter and a setter overload.
/// </summary>
internal sealed class LongAndText
{
    private long longValue;
    private string textValue;

    public LongAndText()
    {
    }

    public long LongValue()
    {
        return this.longValue;
    }

    public void LongValue(long value)
    {
        this.longValue = value;
    }

    public string TextValue()
    {
        return this.textValue;
    }

    public void TextValue(string value)
    {
        this.textValue = value;
    }
}

/// <summary>
/// Describes where a document is read from, either a file path or a caller-supplied stream,
/// together with the options for one operation. Each public constructor fills exactly one of the
/// signature, verify or search option sets and leaves the other two null, so callers can tell the
/// operation kind from which set is present.
/// </summary>
internal class SignatureSource
{
    private string filePath;
    private Stream stream;
    private GalnoRas.Signature.Options.SignatureOptionsCollection signatureOptions;
    private GalnoRas.Signature.Options.VerifyOptionsCollection verifyOptions;
    private GalnoRas.Signature.Options.SearchOptionsCollection searchOptions;
    private GalnoRas.Signature.Options.LoadOptions loadOptions;
    private GalnoRas.Signature.Options.SaveOptions saveOptions;
    private GalnoRas.Signature.Config.SignatureConfig signatureConfig;
    private bool leaveOpen;

    /// <summary>
    /// Resets every source to an empty path, no stream and LeaveOpen false before a public
    /// constructor applies its path or stream.
    /// </summary>
    private SignatureSource(GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.SignatureOptionsCollection signatureOptions, GalnoRas.Signature.Options.VerifyOptionsCollection verifyOptions, GalnoRas.Signature.Options.SearchOptionsCollection searchOptions, GalnoRas.Signature.Options.LoadOptions loadOptions, GalnoRas.Signature.Options.SaveOptions saveOptions)
    {
        this.FilePath(string.Empty);
        this.Stream((Stream)null);
        this.SignatureConfig(config);
        this.SignatureOptions(signatureOptions);
        this.VerifyOptions(verifyOptions);
        this.SearchOptions(searchOptions);
        this.LoadOptions(loadOptions);
        this.SaveOptions(saveOptions);
        this.LeaveOpen(false);
    }

    public SignatureSource(string filePath, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.SignatureOptionsCollection signatureOptions, GalnoRas.Signature.Options.LoadOptions loadOptions, GalnoRas.Signature.Options.SaveOptions saveOptions)
      : this(config, signatureOptions, (GalnoRas.Signature.Options.VerifyOptionsCollection)null, (GalnoRas.Signature.Options.SearchOptionsCollection)null, loadOptions, saveOptions)
    {
        this.FilePath(filePath);
        // Repeats the private constructor's default; a file source never marks its stream as owned
        // by the caller.
        this.LeaveOpen(false);
    }

    /// <summary>
    /// Stream sources set LeaveOpen true because the caller owns the stream, and ReleaseStream must
    /// not close it.
    /// </summary>
    public SignatureSource(Stream stream, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.SignatureOptionsCollection signatureOptions, GalnoRas.Signature.Options.LoadOptions loadOptions, GalnoRas.Signature.Options.SaveOptions saveOptions)
      : this(config, signatureOptions, (GalnoRas.Signature.Options.VerifyOptionsCollection)null, (GalnoRas.Signature.Options.SearchOptionsCollection)null, loadOptions, saveOptions)
    {
        this.Stream(stream);
        this.LeaveOpen(true);
    }

    public SignatureSource(string filePath, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.VerifyOptionsCollection verifyOptions, GalnoRas.Signature.Options.LoadOptions loadOptions)
      : this(config, (GalnoRas.Signature.Options.SignatureOptionsCollection)null, verifyOptions, (GalnoRas.Signature.Options.SearchOptionsCollection)null, loadOptions, new GalnoRas.Signature.Options.SaveOptions())
    {
        this.FilePath(filePath);
        this.LeaveOpen(false);
    }

    public SignatureSource(Stream stream, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.VerifyOptionsCollection verifyOptions, GalnoRas.Signature.Options.LoadOptions loadOptions)
      : this(config, (GalnoRas.Signature.Options.SignatureOptionsCollection)null, verifyOptions, (GalnoRas.Signature.Options.SearchOptionsCollection)null, loadOptions, new GalnoRas.Signature.Options.SaveOptions())
    {
        this.Stream(stream);
        this.LeaveOpen(true);
    }

    public SignatureSource(string filePath, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.SearchOptionsCollection searchOptions, GalnoRas.Signature.Options.LoadOptions loadOptions)
      : this(config, (GalnoRas.Signature.Options.SignatureOptionsCollection)null, (GalnoRas.Signature.Options.VerifyOptionsCollection)null, searchOptions, loadOptions, new GalnoRas.Signature.Options.SaveOptions())
    {
        this.FilePath(filePath);
        this.LeaveOpen(false);
    }

    public SignatureSource(Stream stream, GalnoRas.Signature.Config.SignatureConfig config, GalnoRas.Signature.Options.SearchOptionsCollection searchOptions, GalnoRas.Signature.Options.LoadOptions loadOptions)
      : this(config, (GalnoRas.Signature.Options.SignatureOptionsCollection)null, (GalnoRas.Signature.Options.VerifyOptionsCollection)null, searchOptions, loadOptions, new GalnoRas.Signature.Options.SaveOptions())
    {
        this.Stream(stream);
        this.LeaveOpen(true);
    }

    public string FilePath()
    {
        return this.filePath;
    }

    public void FilePath(string value)
    {
        this.filePath = value;
    }

    protected Stream Stream()
    {
        return this.stream;
    }

    protected void Stream(Stream value)
    {
        this.stream = value;
    }

    public GalnoRas.Signature.Options.SignatureOptionsCollection SignatureOptions()
    {
        return this.signatureOptions;
    }

    public void SignatureOptions(GalnoRas.Signature.Options.SignatureOptionsCollection value)
    {
        this.signatureOptions = value;
    }

    public GalnoRas.Signature.Options.VerifyOptionsCollection VerifyOptions()
    {
        return this.verifyOptions;
    }

    public void VerifyOptions(GalnoRas.Signature.Options.VerifyOptionsCollection value)
    {
        this.verifyOptions = value;
    }

    public GalnoRas.Signature.Options.SearchOptionsCollection SearchOptions()
    {
        return this.searchOptions;
    }

    public void SearchOptions(GalnoRas.Signature.Options.SearchOptionsCollection value)
    {
        this.searchOptions = value;
    }

    public GalnoRas.Signature.Options.LoadOptions LoadOptions()
    {
        return this.loadOptions;
    }

    public void LoadOptions(GalnoRas.Signature.Options.LoadOptions value)
    {
        this.loadOptions = value;
    }

    public GalnoRas.Signature.Options.SaveOptions SaveOptions()
    {
        return this.saveOptions;
    }

    public void SaveOptions(GalnoRas.Signature.Options.SaveOptions value)
    {
        this.saveOptions = value;
    }

    public GalnoRas.Signature.Config.SignatureConfig SignatureConfig()
    {
        return this.signatureConfig;
    }

    public void SignatureConfig(GalnoRas.Signature.Config.SignatureConfig value)
    {
        this.signatureConfig = value;
    }

    public bool LeaveOpen()
    {
        return this.leaveOpen;
    }

    public void LeaveOpen(bool value)
    {
        this.leaveOpen = value;
    }

    /// <summary>
    /// Closes and forgets the stream only when this object owns it. A caller's stream (LeaveOpen
    /// true) and a missing stream are left untouched.
    /// </summary>
    public virtual void ReleaseStream()
    {
        if (this.LeaveOpen() || this.Stream() == null)
            return;
        this.Stream().Close();
        this.Stream().Dispose();
        this.Stream((Stream)null);
    }

    /// <summary>
    /// Rewinds a seekable stream to the start so the next pass reads the whole document again. A
    /// non-seekable stream this object owns can't be replayed, so it is closed and set to null
    /// instead.
    /// </summary>
    public virtual void ResetStream()
    {
        if (this.Stream() == null)
            return;
        if (this.Stream().CanSeek)
        {
            this.Stream().Seek(0L, SeekOrigin.Begin);
        }
        else if (!this.LeaveOpen())
        {
            this.Stream().Close();
            this.Stream().Dispose();
            this.Stream((Stream)null);
        }
        else
        {
            this.Stream().Seek(0L, SeekOrigin.Begin);
        }
    }

    /// <summary>
    /// True only when a path is set and the source doesn't wrap a caller stream: path "a.pdf" with
    /// LeaveOpen false gives true, while an empty path gives false whatever LeaveOpen holds.
    /// </summary>
    public bool IsFileBased()
    {
        if (!string.IsNullOrEmpty(this.FilePath()))
            return !this.LeaveOpen();
        return false;
    }
}

/// <summary>
/// Supplies output targets: CreateFile opens a file named after the description's GUID, and
/// CreateStream hands back an in-memory stream. Exceptions from either are routed through
/// SignatureErrors.
/// </summary>
internal sealed class FileOutputHandler : IOutputDataHandler
{
    private readonly GalnoRas.Signature.Config.SignatureConfig config;
    /// <summary>
    /// Taken at construction; the parameterless-config constructor supplies a
    /// DefaultResourceProvider.
    /// </summary>
    private readonly IResourceProvider resourceProvider;

    public FileOutputHandler(GalnoRas.Signature.Config.SignatureConfig config)
      : this(config, (IResourceProvider)new DefaultResourceProvider())
    {
    }

    public FileOutputHandler(GalnoRas.Signature.Config.SignatureConfig config, IResourceProvider resourceProvider)
    {
        this.config = config;
        this.resourceProvider = resourceProvider;
    }

    public Stream CreateFile(GalnoRas.Signature.Domain.FileDescription fileDescription, GalnoRas.Signature.Options.SignOptions signOptions = null, GalnoRas.Signature.Options.SaveOptions saveOptions = null)
    {
        Stream stream = (Stream)null;
        // A null description and a null or empty GUID are both reported through ThrowFormatted,
        // using the same format text with a different argument.
        if (fileDescription == null)
            SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029203174), new object[1]
            {
                (object) StringDecryptor.GetString(-2029202909)
            });
        // This second null test lets a null description fall through to the empty-name check
        // instead of raising NullReferenceException.
        string str = fileDescription != null ? fileDescription.GUID : string.Empty;
        if (string.IsNullOrEmpty(str))
            SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029203174), new object[1]
            {
                (object) StringDecryptor.GetString(-2029202871)
            });
        try
        {
            // The GUID string is used as the path itself, so it resolves against the current
            // directory unless rooted, and File.Create truncates any existing file of that name.
            stream = (Stream)File.Create(str);
        }
        catch (Exception ex)
        {
            // Failures such as a missing directory or denied access are handed to ThrowException
            // with the original exception.
            SignatureErrors.ThrowException(ex);
        }
        return stream;
    }

    /// <summary>
    /// Returns a new, empty MemoryStream positioned at zero that grows as it is written.
    /// </summary>
    public Stream CreateStream(GalnoRas.Signature.Domain.FileDescription fileDescription, GalnoRas.Signature.Options.SignOptions signOptions = null, GalnoRas.Signature.Options.SaveOptions saveOptions = null)
    {
        Stream stream = (Stream)null;
        try
        {
            stream = (Stream)new MemoryStream();
        }
        catch (Exception ex)
        {
            SignatureErrors.ThrowException(ex);
        }
        return stream;
    }
}

/// <summary>
/// Shared handler that puts image stamps onto a DraneZo.Document.
/// </summary>
internal sealed class PdfStampApplier : SingletonBase<PdfStampApplier>, ISignHandler
{
    public PdfStampApplier()
    {
    }

    /// <summary>
    /// Acts only when the context holds a DraneZo.Document. For each stamp option of the
    /// PdfStampSignOptions type, it builds an image stamp for every selected page, lays it out,
    /// puts it on the page and raises progress once per page.
    /// </summary>
    public void ApplyStamps(SigningContext context)
    {
        DraneZo.Document document = context.GetDocument() as DraneZo.Document;
        if (document != null)
        {
            foreach (GalnoRas.Signature.Options.SignOptions current in context.GetSignatureOptions().GetStampOptions())
            {
                GalnoRas.Signature.Options.PdfStampSignOptions stampSignOptions = current as GalnoRas.Signature.Options.PdfStampSignOptions;
                if (stampSignOptions != null)
                {
                    try
                    {
                        // The option picks pages from the document's page count, and each returned
                        // number is used directly as the index into Pages.
                        foreach (int pageNumber in stampSignOptions.GetPageNumbers(document.Pages.Count))
                        {
                            DraneZo.Page page = document.Pages[pageNumber];
                            DraneZo.ImageStamp stamp = StampFactory.CreateImageStamp(page, (GalnoRas.Signature.Options.SignImageOptions)stampSignOptions);
                            StampFactory.ApplyStampLayout(page, stamp, current);
                            stamp.Put(page);
                            context.RaiseProgress();
                        }
                    }
                    finally
                    {
                        // Runs even when stamping a page throws, so the option's resources are
                        // cleared before the exception leaves.
                        stampSignOptions.ClearResources();
                    }
                }
            }
        }
    }
}

internal static partial class AssemblyResolver2
{
    /// <summary>
    /// This assembly; used both as the lock object in EnsureEntries and to recognise callers on the
    /// stack.
    /// </summary>
    private static readonly Assembly ownAssembly;
    /// <summary>
    /// Maps a requested resource name to the entry that can load it. It is volatile so the unlocked
    /// read in EnsureEntries sees a fully published dictionary.
    /// </summary>
    private static volatile Dictionary<string, AssemblyResolver2.AssemblyEntry> entries;

    static AssemblyResolver2()
    {
        AssemblyResolver2.ownAssembly = typeof(AssemblyResolver2).Assembly;
    }

    /// <summary>
    /// Subscribes OnResourceResolve to the current AppDomain's ResourceResolve event; calling this
    /// twice subscribes the handler twice.
    /// </summary>
    internal static void RegisterResourceResolver()
    {
        AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(AssemblyResolver2.OnResourceResolve);
    }

    /// <summary>
    /// Answers a resource request only when the name is in the map and some frame on the stack
    /// belongs to this assembly. Otherwise it returns null, leaving the request to other handlers
    /// or to the default failure.
    /// </summary>
    private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
    {
        AssemblyResolver2.EnsureEntries();
        AssemblyResolver2.AssemblyEntry entry;
        if (!AssemblyResolver2.entries.TryGetValue(args.Name, out entry) || !AssemblyResolver2.IsCalledFromOwnAssembly())
            return (Assembly)null;
        return entry.Load();
    }

    /// <summary>
    /// Builds the map once with double-checked locking on ownAssembly. The outer check skips the
    /// lock after initialisation, and the inner check stops a second thread from rebuilding a map
    /// the first one just finished.
    /// </summary>
    private static void EnsureEntries()
    {
        if (AssemblyResolver2.entries != null)
            return;
        Assembly lockObject = AssemblyResolver2.ownAssembly;
        Monitor.Enter((object)lockObject);
        try
        {
            if (AssemblyResolver2.entries != null)
                return;
            // The encoded list splits into groups on ':' and each group into names on '|'. The
            // group's first name names the entry and every later name maps to it, so a group
            // "X|r1|r2" yields one entry X reachable as r1 or r2.
            string[] groups = StringDecryptor.GetString(-2029201246).Split(new char[1]
            {
                ':'
            });
            int length = groups.Length;
            // Uses ordinal comparison, so resource names must match exactly, including case.
            Dictionary<string, AssemblyResolver2.AssemblyEntry> map = new Dictionary<string, AssemblyResolver2.AssemblyEntry>(3, (IEqualityComparer<string>)StringComparer.Ordinal);
            for (int index = 0; index != length; ++index)
            {
                string[] names = groups[index].Split(new char[1]
                {
                    '|'
                });
                AssemblyResolver2.AssemblyEntry entry = new AssemblyResolver2.AssemblyEntry(names[0]);
                int count = names.Length;
                for (int nameIndex = 1; nameIndex != count; ++nameIndex)
                {
                    string name = names[nameIndex];
                    // Dictionary.Add throws ArgumentException for a name that repeats across
                    // groups. The map is then never published, so the next request tries to build
                    // it again.
                    map.Add(name, entry);
                }
            }
            // Assigned only once the map is complete, so readers never see a partly filled
            // dictionary.
            AssemblyResolver2.entries = map;
        }
        finally
        {
            Monitor.Exit((object)lockObject);
        }
    }

    /// <summary>
    /// Starts at frame 2, skipping this method (frame 0) and OnResourceResolve (frame 1), and
    /// returns true at the first frame whose method's module lies in this assembly.
    /// </summary>
    private static bool IsCalledFromOwnAssembly()
    {
        try
        {
            StackFrame[] frames = new StackTrace().GetFrames();
            for (int index = 2; index < frames.Length; index++)
            {
                if ((object)frames[index].GetMethod().Module.Assembly == (object)AssemblyResolver2.ownAssembly)
                    return true;
            }
            return false;
        }
        catch
        {
            // If stack inspection fails for any reason, the request is treated as coming from this
            // assembly.
            return true;
        }
    }

    private sealed partial class AssemblyEntry
    {
        private readonly string name;
        /// <summary>
        /// Volatile so that once some thread stores the loaded assembly, other threads see it.
        /// </summary>
        private volatile Assembly assembly;

        internal AssemblyEntry(string name)
        {
            this.name = name;
        }
    }
}

/// <summary>
/// Variant holding a long, reported as type id 7.
/// </summary>
internal sealed class LongValue : Variant
{
    private long value;

    public LongValue()
    {
    }

    public long Value()
    {
        return this.value;
    }

    public void Value(long value)
    {
        this.value = value;
    }

    public override object ValueAsObject()
    {
        return this.Value();
    }

    /// <summary>
    /// ulong, float and double are cast directly rather than through Convert.ToInt64. Fractions
    /// therefore truncate toward zero, so 2.7 gives 2 where Convert.ToInt64 would round to 3. Under
    /// the default unchecked context ulong.MaxValue wraps to -1 instead of throwing
    /// OverflowException.
    /// </summary>
    public override void SetValue2(object value)
    {
        if (value is ulong)
        {
            this.Value((long)(ulong)value);
        }
        else
        {
            if (value is float)
            {
                this.Value((long)(float)value);
                return;
            }
            if (value is double)
            {
                this.Value((long)(double)value);
                return;
            }
            // Every other type goes through Convert.ToInt64, which parses strings and throws
            // OverflowException for values outside the long range.
            this.Value(Convert.ToInt64(value));
        }
    }

    public override Variant Clone()
    {
        LongValue copy = new LongValue();
        copy.Value(this.value);
        copy.Flags(this.Flags());
        return copy;
    }

    public override int TypeId()
    {
        return 7;
    }

    /// <summary>
    /// Converts any numeric variant, including float (21) and double (12), which are truncated
    /// toward zero. A boolean becomes 0 or 1 through Convert.ToByte, and an unsigned 64-bit value
    /// above long.MaxValue wraps negative under the default unchecked context.
    /// </summary>
    public override Variant Assign(Variant other)
    {
        this.Flags(other.Flags());
        switch (other.TypeId())
        {
            case 19:
                this.Value((long)Convert.ToByte(((BooleanVariant)other).Value()));
                break;
            case 10:
                this.Value((long)((ByteVariant)other).ByteValue());
                break;
            case 13:
                this.Value((long)((ShortValue)other).Value());
                break;
            case 8:
                this.Value((long)((IntegerVariant)other).Value());
                break;
            case 4:
                this.Value((long)((SByteWrapper)other).Value());
                break;
            case 20:
                this.Value((long)((UShortValue)other).Value());
                break;
            case 2:
                this.Value((long)((UIntValue)other).GetValue());
                break;
            case 7:
                this.Value(((LongValue)other).Value());
                break;
            case 11:
                this.Value((long)((UInt64Value)other).Value());
                break;
            case 22:
                this.Value(Convert.ToInt64(((EnumValueHolder)other).Value3()));
                break;
            case 5:
                this.Value(Convert.ToInt64(((ObjectValue)other).Value()));
                break;
            case 15:
                this.Value((long)(IntPtr)((IntPtrVariant)other).Value());
                break;
            case 18:
                this.Value((long)(ulong)((UIntPtr)((NativeUIntValue)other).Value()));
                break;
            case 21:
                this.Value((long)((FloatValue)other).GetValue());
                break;
            case 12:
                this.Value((long)((DoubleValue)other).Value());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}

/// <summary>
/// Ordered, index-addressable list of SignatureEntry items with the standard Collection&lt;T&gt;
/// behaviour.
/// </summary>
internal sealed class ItemCollection : Collection<SignatureEntry>
{
    public ItemCollection()
    {
    }
}

/// <summary>
/// Triple DES flavour of the symmetric encryption base; the one-argument constructor supplies a
/// built-in salt string.
/// </summary>
internal sealed class TripleDesAlgorithm : SymmetricEncryptionBase
{
    public TripleDesAlgorithm(string key)
      : this(key, StringDecryptor.GetString(-2029203610))
    {
    }

    public TripleDesAlgorithm(string key, string salt)
      : base(GalnoRas.Signature.Domain.Extensions.SymmetricAlgorithmType.TripleDES, key, salt)
    {
    }

    /// <summary>
    /// Derives key and IV with PBKDF2 (Rfc2898DeriveBytes, by default 1000 iterations of HMAC-SHA1)
    /// from GetKey() and the salt's ASCII bytes; non-ASCII characters in the salt become '?'. With
    /// the provider's default 192-bit key and 64-bit block, the first 24 derived bytes become the
    /// key and the next 8 the IV. Swapping the two GetBytes calls would change both values.
    /// Rfc2898DeriveBytes rejects a salt shorter than 8 bytes.
    /// </summary>
    protected override SymmetricAlgorithm CreateAlgorithm(string salt)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(salt);
        Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(this.GetKey(), bytes);
        TripleDESCryptoServiceProvider cryptoServiceProvider = new TripleDESCryptoServiceProvider();
        cryptoServiceProvider.Key = rfc2898DeriveBytes.GetBytes(cryptoServiceProvider.KeySize / 8);
        cryptoServiceProvider.IV = rfc2898DeriveBytes.GetBytes(cryptoServiceProvider.BlockSize / 8);
        return (SymmetricAlgorithm)cryptoServiceProvider;
    }
}

/// <summary>
/// Limits that apply while no license is in effect, plus the calls that load a license into the
/// shared loader.
/// </summary>
internal static class EvaluationLimits
{
    internal static readonly int minPages;
    internal static readonly int maxPages;
    internal static readonly int maxFontSize;
    internal static readonly string defaultLabel;
    internal static readonly int defaultFontSize;
    internal static readonly Color defaultColor;
    internal static readonly int maxRotation;
    private static readonly SignatureLoader loader;

    static EvaluationLimits()
    {
        // ValidateLimits compares item counts against minPages and page counts against maxPages.
        minPages = 2;
        maxPages = 2;
        maxFontSize = 15;
        defaultLabel = StringDecryptor.GetString(-2029200249);
        defaultFontSize = 12;
        defaultColor = Color.Red;
        maxRotation = 4;
        loader = new SignatureLoader();
    }

    /// <summary>
    /// Returns true when limits apply, meaning the loader holds nothing and the manager reports
    /// Unlicensed. When the manager reports Licensed but nothing is loaded yet, it loads the
    /// default provider's license as a side effect and returns false. Any other state returns false
    /// without loading.
    /// </summary>
    internal static bool CheckLicense()
    {
        LicenseState state = LicenseManager.GetLicenseState();
        bool flag = !EvaluationLimits.loader.IsLoaded() && state == LicenseState.Unlicensed;
        if (!flag && state == LicenseState.Licensed && !EvaluationLimits.loader.IsLoaded())
            EvaluationLimits.loader.LoadWithOptions((LicenseInfoBase)DefaultProvider.Instance());
        return flag;
    }

    /// <summary>
    /// Counts either a loaded license or any manager state other than Unlicensed as licensed.
    /// </summary>
    internal static bool IsLicensed()
    {
        if (EvaluationLimits.loader.IsLoaded())
            return true;
        return LicenseManager.GetLicenseState() != LicenseState.Unlicensed;
    }

    internal static bool IsTrial()
    {
        return false;
    }

    /// <summary>
    /// A missing file is reported through ThrowFormatted and never reaches the loader.
    /// </summary>
    internal static void LoadLicense(string path)
    {
        if (File.Exists(path))
            EvaluationLimits.loader.LoadFromFile(path, (LicenseInfoBase)DefaultProvider.Instance());
        else
            SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029200197), new object[0]);
    }

    internal static void LoadLicense(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(StringDecryptor.GetString(-2029200182));
        // Loading reads the caller's stream through a ReadOnlyStream wrapper, and the finally
        // block disposes the wrapper even when loading fails.
        ReadOnlyStream readOnlyStream = new ReadOnlyStream(stream);
        try
        {
            EvaluationLimits.loader.LoadFromStream(readOnlyStream, (LicenseInfoBase)DefaultProvider.Instance());
        }
        finally
        {
            ((IDisposable)readOnlyStream).Dispose();
        }
    }

    internal static void ReportError(string message)
    {
        SignatureErrors.ThrowFormatted(message, new object[0]);
    }

    /// <summary>
    /// Checked only when CheckLicense reports that limits apply. With the values set above, 3 pages
    /// exceeds maxPages 2 and an item count of 3 exceeds minPages 2, and each is reported. A null
    /// item count skips the second check, because the lifted comparison with null is false.
    /// </summary>
    internal static void ValidateLimits(int pageCount, int? itemCount)
    {
        if (!EvaluationLimits.CheckLicense())
            return;
        if (pageCount > EvaluationLimits.maxPages)
            EvaluationLimits.ReportError(StringDecryptor.GetString(-2029200129));
        if (itemCount.HasValue && itemCount > EvaluationLimits.minPages)
            EvaluationLimits.ReportError(StringDecryptor.GetString(-2029200375));
    }
}

/// <summary>
/// Shared handler that turns text signing options into a DraneZo.TextStamp on the chosen pages.
/// </summary>
internal sealed class PdfTextSignApplier : SingletonBase<PdfTextSignApplier>, ISignHandler2
{
    public PdfTextSignApplier()
    {
    }

    internal static readonly double DefaultOpacity;
    internal static readonly double DefaultSize;
    internal static readonly double FallbackOpacity;
    internal static readonly double DefaultRotation;
    internal static readonly string DefaultFontFamily;
    internal static readonly float DefaultFontSize;
    internal static readonly bool DefaultBold;
    internal static readonly bool DefaultItalic;
    internal static readonly bool DefaultUnderline;
    internal static readonly bool DefaultStrikeout;
    internal static readonly Color DefaultForeColor;
    internal static readonly Color DefaultBackColor;

    /// <summary>
    /// Fallback defaults that PickValue and SelectByFlag fall back to: light gray text on a fully
    /// transparent background, 14-point font, 45-degree rotation, and no bold, italic, underline or
    /// strikeout.
    /// </summary>
    static PdfTextSignApplier()
    {
        PdfTextSignApplier.DefaultOpacity = 0.9;
        PdfTextSignApplier.DefaultSize = 100.0;
        PdfTextSignApplier.FallbackOpacity = 0.5;
        PdfTextSignApplier.DefaultRotation = 45.0;
        PdfTextSignApplier.DefaultFontFamily = StringDecryptor.GetString(-2029200249);
        PdfTextSignApplier.DefaultFontSize = 14f;
        PdfTextSignApplier.DefaultBold = false;
        PdfTextSignApplier.DefaultItalic = false;
        PdfTextSignApplier.DefaultUnderline = false;
        PdfTextSignApplier.DefaultStrikeout = false;
        PdfTextSignApplier.DefaultForeColor = Color.LightGray;
        PdfTextSignApplier.DefaultBackColor = Color.FromArgb(0, 0, 0, 0);
    }

    /// <summary>
    /// Builds one TextStamp from the options and then updates that same stamp object on each
    /// selected page, setting its position and size before each AddStamp.
    /// </summary>
    public void ApplyTextStamp(SigningContext context, GalnoRas.Signature.Options.SignOptions signOptions)
    {
        DraneZo.Document document;
        document = context.GetDocument() as DraneZo.Document;
        if (document != null)
        {
            // signOptions must be a PdfSignTextOptions, because the cast's result is used on the
            // next line without a null check.
            GalnoRas.Signature.Options.PdfSignTextOptions options = signOptions as GalnoRas.Signature.Options.PdfSignTextOptions;
            List<int> indexes = options.GetPageNumbers(document.Pages.Count);
            DraneZo.Text.FontStyles fontStyles = DraneZo.Text.FontStyles.Regular;
            DraneZo.Facades.FormattedText formattedText;
            DraneZo.TextStamp stamp;
            DraneZo.Page page;
            // Each appearance setting comes from PickValue or SelectByFlag, which choose among
            // this class's default, the option's own value and the option class's default.
            Color color1 = options.PickValue<Color>(PdfTextSignApplier.DefaultForeColor, options.ForeColor, GalnoRas.Signature.Options.SignTextOptions.DefaultForeColor);
            Color color2 = options.PickValue<Color>(PdfTextSignApplier.DefaultBackColor, options.BackgroundColor, GalnoRas.Signature.Options.SignTextOptions.DefaultBackgroundColor);

            string fontName = options.PickValue<string>(PdfTextSignApplier.DefaultFontFamily, options.Font.FontFamily, GalnoRas.Signature.Domain.SignatureFont.DefaultFontFamily);
            float fontSize = options.PickValue<float>(PdfTextSignApplier.DefaultFontSize, options.Font.FontSize, GalnoRas.Signature.Domain.SignatureFont.DefaultFontSize);
            bool strikeout = options.SelectByFlag<bool>(PdfTextSignApplier.DefaultStrikeout, options.Font.Strikeout, false);
            bool underline = options.SelectByFlag<bool>(PdfTextSignApplier.DefaultUnderline, options.Font.Underline, false);
            bool bold = options.SelectByFlag<bool>(PdfTextSignApplier.DefaultBold, options.Font.Bold, false);
            bool italic = options.SelectByFlag<bool>(PdfTextSignApplier.DefaultItalic, options.Font.Italic, false);
            // The chosen angle is truncated to int, so 45.7 degrees becomes 45.
            int angle = (int)options.SelectByFlag<double>(options.NeedsRefresh(), PdfTextSignApplier.DefaultRotation, options.RotationAngle);
            // Bold replaces Regular and italic is OR-ed on, so setting both gives Bold | Italic.
            if (bold)
                fontStyles = DraneZo.Text.FontStyles.Bold;
            if (italic)
                fontStyles |= DraneZo.Text.FontStyles.Italic;
            // Identity-H is the PDF encoding that writes text as Unicode glyph ids, so characters
            // outside single-byte code pages can be drawn.
            formattedText = new DraneZo.Facades.FormattedText(options.Text, color1, color2, fontName, DraneZo.Facades.EncodingType.Identity_h, true, fontSize);
            stamp = new DraneZo.TextStamp(formattedText);
            stamp.TextState.BackgroundColor = StampFactory.ToPdfColor(color2);
            stamp.TextState.ForegroundColor = StampFactory.ToPdfColor(color1);
            stamp.TextState.FontSize = fontSize;
            stamp.TextState.FontStyle = fontStyles;
            stamp.TextState.Underline = underline;
            stamp.TextState.StrikeOut = strikeout;
            ((DraneZo.Stamp)stamp).Opacity = options.PickValue<double>(PdfTextSignApplier.FallbackOpacity, options.Opacity, GalnoRas.Signature.Options.PdfSignTextOptions.DefaultOpacity);
            ((DraneZo.Stamp)stamp).HorizontalAlignment = DraneZo.HorizontalAlignment.Center;
            ((DraneZo.Stamp)stamp).VerticalAlignment = DraneZo.VerticalAlignment.Center;
            stamp.TextAlignment = DraneZo.HorizontalAlignment.Center;
            // Rotation is applied only to angles that aren't multiples of 360. For example, 720
            // leaves the stamp unrotated, while 405 goes through NormalizeRotation.
            if (angle != 0 && angle % 360 != 0)
                ((DraneZo.Stamp)stamp).RotateAngle = (double)StampFactory.NormalizeRotation(angle);
            // A positive SignatureID is written onto the stamp; zero or a negative value leaves it
            // unset.
            if (options.SignatureID > 0)
                ((DraneZo.Stamp)stamp).setStampId(options.SignatureID);
            foreach (int current in indexes)
            {
                page = document.Pages[current];
                SizeF pageSize;
                RectangleF stampRect;
                SizeF textSize = new SizeF(formattedText.TextWidth, formattedText.TextHeight);
                // The layout uses the formatted text's width and height truncated to whole units.
                PlacementLayout layout = new PlacementLayout(signOptions, (int)textSize.Width, (int)textSize.Height);
                layout.SetFlipped(true);
                pageSize = new SizeF((float)page.Rect.Width, (float)page.Rect.Height);
                // The band is computed from this page's own size and the angle, so pages of
                // different sizes get their own placement.
                stampRect = layout.CreateHeaderBand(pageSize, angle);
                ((DraneZo.Stamp)stamp).XIndent = (double)stampRect.Top;
                ((DraneZo.Stamp)stamp).YIndent = (double)stampRect.Left;
                ((DraneZo.Stamp)stamp).Width = (double)stampRect.Width;
                ((DraneZo.Stamp)stamp).Height = (double)stampRect.Height;
                page.AddStamp((DraneZo.Stamp)stamp);
                // Progress is raised once per page that received the stamp.
                context.RaiseProgress();
            }
        }
    }
}

/// <summary>
/// Variant holding a native unsigned integer, reported as type id 18.
/// </summary>
internal sealed class NativeUIntValue : Variant
{
    private nuint value;

    public NativeUIntValue()
    {
    }

    public nuint Value()
    {
        return this.value;
    }

    public void Value(nuint value)
    {
        this.value = value;
    }

    public override Variant Clone()
    {
        NativeUIntValue copy = new NativeUIntValue();
        copy.Value(this.value);
        copy.Flags(this.Flags());
        return copy;
    }

    public override object ValueAsObject()
    {
        return this.Value();
    }

    public override void SetValue2(object value)
    {
        // Unboxes to UIntPtr, so the argument must be a boxed UIntPtr; any other boxed type throws
        // InvalidCastException.
        this.Value((UIntPtr)value);
    }

    public override int TypeId()
    {
        return 18;
    }

    /// <summary>
    /// Signed sources pass through ulong, so under the default unchecked context -1 from an int or
    /// long becomes the largest native value. Float and double are truncated through ulong.
    /// </summary>
    public override Variant Assign(Variant other)
    {
        this.Flags(other.Flags());
        switch (other.TypeId())
        {
            case 18:
                this.Value(((NativeUIntValue)other).Value());
                break;
            case 10:
                this.Value((UIntPtr)((uint)((ByteVariant)other).ByteValue()));
                break;
            case 8:
                this.Value((UIntPtr)((ulong)((IntegerVariant)other).Value()));
                break;
            case 20:
                this.Value((UIntPtr)((uint)((UShortValue)other).Value()));
                break;
            case 2:
                this.Value((UIntPtr)((UIntValue)other).GetValue());
                break;
            case 7:
                this.Value((UIntPtr)((ulong)((LongValue)other).Value()));
                break;
            case 11:
                this.Value((UIntPtr)((UInt64Value)other).Value());
                break;
            case 5:
                // Unboxes the held object, which therefore has to be a boxed UIntPtr.
                this.Value((UIntPtr)((ObjectValue)other).Value());
                break;
            case 21:
                this.Value((UIntPtr)((ulong)((FloatValue)other).GetValue()));
                break;
            case 22:
                this.Value(new UIntPtr(Convert.ToUInt64(((EnumValueHolder)other).Value3())));
                break;
            case 12:
                this.Value((UIntPtr)((ulong)((DoubleValue)other).Value()));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}

internal static class BarcodeHelpers
{
    /// <summary>
    /// Copies padding into the builder's margins in left, right, top, bottom order, and does
    /// nothing when either argument is null.
    /// </summary>
    public static void ApplyMargins(GalnoRas.Signature.Domain.Padding padding, Aspose.BarCode.BarCodeBuilder builder)
    {
        if (padding == null || builder == null)
            return;
        builder.Margins = new Aspose.BarCode.MarginsF((float)padding.Left, (float)padding.Right, (float)padding.Top, (float)padding.Bottom);
    }

    /// <summary>
    /// Maps Above, Below and Right one to one; every other alignment, including undefined enum
    /// values, becomes CodeLocation.None.
    /// </summary>
    public static Aspose.BarCode.CodeLocation ToCodeLocation(GalnoRas.Signature.Domain.CodeTextAlignment alignment)
    {
        Aspose.BarCode.CodeLocation codeLocation;
        switch (alignment)
        {
            case GalnoRas.Signature.Domain.CodeTextAlignment.Above:
                codeLocation = Aspose.BarCode.CodeLocation.Above;
                break;
            case GalnoRas.Signature.Domain.CodeTextAlignment.Below:
                codeLocation = Aspose.BarCode.CodeLocation.Below;
                break;
            case GalnoRas.Signature.Domain.CodeTextAlignment.Right:
                codeLocation = Aspose.BarCode.CodeLocation.Right;
                break;
            default:
                codeLocation = Aspose.BarCode.CodeLocation.None;
                break;
        }
        return codeLocation;
    }
}

internal sealed class DefaultImageAppearance : GalnoRas.Signature.Options.ImageAppearance
{
    public DefaultImageAppearance()
    {
    }
}

/// <summary>
/// Holds a DraneZo.Document for image-based barcode search and scans the images embedded in its
/// pages.
/// </summary>
internal sealed class PdfImageSearch : SearchOptionsHolder
{
    private DraneZo.Document document;

    public PdfImageSearch()
    {
    }

    public DraneZo.Document Document()
    {
        return this.document;
    }

    public void Document(DraneZo.Document value)
    {
        this.document = value;
    }

    internal override void OnFinalizeState()
    {
        // The shared PdfDocumentLoader instance serves as the page counter when the search state
        // is finalised.
        this.SetPageCounter((ISaveHandler)SingletonBase<PdfDocumentLoader>.Instance());
    }

    /// <summary>
    /// Asks the barcode settings which pages to scan, given the page count. Each image on those
    /// pages is exported to PNG in memory and scanned for barcodes, and any signatures found are
    /// appended to the result. Progress is raised once per page, after all its images.
    /// </summary>
    internal void ExtractImages(GalnoRas.Signature.Domain.SearchResult result, DraneZo.Document pdfDocument, SearchSettings settings, BarcodeHelper.SearchInvoker invoker)
    {
        List<int> pageNumbers = settings.BarcodeSettings().Invoke(pdfDocument.Pages.Count);
        // A null page list means no selection, so nothing is scanned and no progress is raised.
        if (pageNumbers == null)
            return;
        foreach (int pageNumber in pageNumbers)
        {
            foreach (DraneZo.XImage image in pdfDocument.Pages[pageNumber].Resources.Images)
            {
                // Each image gets its own stream, which settings hold only until the finally block
                // disposes it, so ScanBarcodes has to consume it before returning.
                MemoryStream ms = new MemoryStream();
                try
                {
                    image.Save((Stream)ms, ImageFormat.Png);
                    settings.InputStream((Stream)ms);
                    List<GalnoRas.Signature.Domain.BaseSignature> signatures = BarcodeHelper.ScanBarcodes(settings, invoker);
                    if (signatures.Count > 0)
                        result.Signatures.AddRange((IEnumerable<GalnoRas.Signature.Domain.BaseSignature>)signatures);
                }
                finally
                {
                    ((IDisposable)ms).Dispose();
                }
            }
            this.RaiseProgress();
        }
    }
}

internal sealed partial class ByteBuffer : CharBufferBase, IDisposable
{
    /// <summary>
    /// Bytes are stored encoded, and Encode and Decode also receive the index, so the same byte may
    /// be stored differently at different positions.
    /// </summary>
    private List<byte> buffer;

    public ByteBuffer()
    {
        this.buffer = new List<byte>();
    }

    public int Count()
    {
        return this.buffer.Count;
    }

    public void Clear()
    {
        this.buffer.Clear();
    }

    public CharBufferBase CreateNew()
    {
        return (CharBufferBase)new ByteBuffer();
    }

    /// <summary>
    /// Empties the list and drops it, so the instance can't be used afterwards.
    /// </summary>
    public void Dispose()
    {
        this.Clear();
        this.buffer = (List<byte>)null;
    }

    /// <summary>
    /// The index must be below Count, otherwise the list indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void ReadByte(int index, out byte value)
    {
        value = this.Decode(this.buffer[index], index);
    }

    /// <summary>
    /// Writing past the end pads the gap with encoded zeros. With Count 2 and index 4, zeros are
    /// added at positions 2 and 3 and the value at 4, leaving Count 5. An index below Count
    /// overwrites in place, and a negative index throws from the indexer.
    /// </summary>
    public void WriteByte(int index, ref byte value)
    {
        int position = this.buffer.Count;
        while (true)
        {
            if (position > index)
            {
                this.buffer[index] = this.Encode(value, index);
                return;
            }
            if (position == index)
            {
                this.buffer.Add(this.Encode(value, position));
                return;
            }
            this.buffer.Add(this.Encode((byte)0, position));
            ++position;
        }
    }
}

/// <summary>
/// Forwards calls to methods carried in a manifest resource, using ResourceProvider2's shared
/// instance and a key string that names the target.
/// </summary>
internal sealed class ProtectedCall
{
    public ProtectedCall()
    {
    }

    public bool IsActivated()
    {
        // Reports activation only when the default resource state is exactly Loaded.
        return ResourceLoader.GetDefaultResource() == ResourceState.Loaded;
    }

    public void Invoke(string path, string[] arguments)
    {
        // Passes this instance, the path and the arguments, plus the assembly that called Invoke
        // as an extra value.
        ResourceProvider2.GetSharedInstance().InvokeMethod(ResourceProvider2.GetManifestStream(), "J@N5&]tD*9", new object[3]
        {
            (object) this,
            (object) path,
            (object) arguments
        }, (Type[])null, (Type[])null, new object[1]
        {
            (object) Assembly.GetCallingAssembly()
        });
    }

    public void Invoke(Stream stream, string[] arguments)
    {
        // Unlike the path overload, this one passes no calling assembly.
        ResourceProvider2.GetSharedInstance().InvokeMethod(ResourceProvider2.GetManifestStream(), EncodedStrings.ze(EncodedStrings.zt(4325), -78, 2, 892, 245), new object[3] { this, stream, arguments });
    }

    public static int GetStatus()
    {
        // The function's result is unboxed to int, so a null or non-int result throws instead of
        // returning a status.
        return (int)ResourceProvider2.GetSharedInstance().InvokeFunction(ResourceProvider2.GetManifestStream(), "K\"/G(]tD*:", (object[])null);
    }
}
