/*
 * Holds several unrelated pieces, and none of the types here calls another. The first writes a
 * text value into matching form fields of a document, stamps each one and reports progress. Others
 * check spreadsheet-style cell references, do arithmetic and a square-root search on values
 * bounded by a prime modulus, and load font resources from a file or from base64 text. The TIFF
 * types re-encode an IFD entry and shift the external-data offsets of its child tags by the same
 * amount. They also map TIFF tag types to metadata property types and build typed tags from
 * property values.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Signs by filling text form fields. It fills every plain or rich text field that passes the
/// optional title and type filters in the TextSignOptions, and stops early when progress reporting
/// asks it to.
/// </summary>
internal sealed class TextFieldSigner : TypeCache<TextFieldSigner>, ISignatureHandler4
    {
        public void Sign(SignedDocumentProcessor datagram, GalnoRas.Signature.Options.SignOptions options)
        {
            // Both casts must succeed, or the method returns silently. Because this return comes
            // before the try, the finally call on the options does not run on this path.
            var tfield = datagram.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as DraneZo.Document;
            var toptions = options as GalnoRas.Signature.Options.TextSignOptions;
            if (tfield == null || toptions == null)
            {
                return;
            }
            try
            {
                var fields = tfield.Form.Fields;
                foreach (DraneZo.Forms.Field field in fields)
                {
                    // A non-empty FormTextFieldTitle keeps only the field whose FullName matches
                    // it exactly. The continue also skips RaiseProcessProgress, so filtered-out
                    // fields raise no progress.
                    if (!string.IsNullOrEmpty(toptions.FormTextFieldTitle) && field.FullName != toptions.FormTextFieldTitle)
                    {
                        continue;
                    }

                    // A field counts as plain only when it is a TextBoxField and not a
                    // RichTextBoxField. Rich fields are classified by their own check instead.
                    bool isPlainTextField = field is DraneZo.Forms.TextBoxField && !(field is DraneZo.Forms.RichTextBoxField);
                    bool isRichTextField = field is DraneZo.Forms.RichTextBoxField;
                    bool isSupportedTextField = isPlainTextField || isRichTextField;
                    // A default FormTextFieldType accepts both kinds. Any other value narrows the
                    // match to one kind: with RichText, a plain field ends with both flags false
                    // and is skipped, while a rich field stays supported.
                    if (isSupportedTextField && toptions.FormTextFieldType != default(GalnoRas.Signature.Domain.FormTextFieldType))
                    {
                        isPlainTextField = isPlainTextField && toptions.FormTextFieldType == GalnoRas.Signature.Domain.FormTextFieldType.PlainText;
                        isRichTextField = isRichTextField && toptions.FormTextFieldType == GalnoRas.Signature.Domain.FormTextFieldType.RichText;
                        isSupportedTextField = isPlainTextField || isRichTextField;
                    }
                    if (isSupportedTextField)
                    {
                        // The value is set before stamping. The stamp rectangle comes from the
                        // field's Rect converted against the page at the field's PageIndex, and
                        // each stamped field is logged once.
                        field.Value = toptions.Text;
                        var page = tfield.Pages[field.PageIndex];
                        SignatureStampHelper.WriteSignature(SignatureStampHelper.ToDrawingRectangle(field.Rect, page), toptions, field.PageIndex, 0, null);
                        datagram.LogSignatureAdded(toptions, 0);
                    }
                    // Progress is raised after every field that passes the title filter, whether
                    // it was stamped or not. A false result stops the remaining fields, and the
                    // finally block still runs.
                    if (!datagram.RaiseProcessProgress())
                    {
                        break;
                    }
                }
            }
            finally
            {
                // Sits in finally, so it runs after a normal end, a break or an exception thrown
                // while filling fields.
                toptions.__nd9d569c3bbecd94d441ddc70();
            }
        }
    }
/// <summary>
/// Accepts a single reference such as "B7" or a range such as "A1:C10". A reference passes only
/// when its column letters and row digits stay within fixed limits.
/// </summary>
internal static class CellReferenceValidator
    {
        /// <summary>
        /// Anchored with \A and \z so the whole string must match. Each side takes 1 to 3 letters
        /// and then 1 to 7 digits. Group 3 is the optional ":" part, and groups 4 and 5 are its
        /// column and row.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex cellRangePattern =
            new System.Text.RegularExpressions.Regex(
                "\\A([a-zA-Z]{1,3})(\\d{1,7})(:([a-zA-Z]{1,3})(\\d{1,7}))?\\z",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// Checks whether the text is a valid cell reference or cell range.
        /// </summary>
        /// <param name="range">The cell reference or range.</param>
        /// <returns>true if the reference is valid.</returns>
        internal static bool IsValidRange(string range)
        {
            // Regex.Match throws ArgumentNullException for a null range. A failed match has Length
            // 0, and a successful one is never empty because the pattern needs at least one letter
            // and one digit.
            System.Text.RegularExpressions.Match match = cellRangePattern.Match(range);
            if (match.Length == 0)
            {
                return false;
            }
            System.Text.RegularExpressions.GroupCollection groups = match.Groups;
            if (!IsValidColumn(groups[1].Value) || !IsValidRow(groups[2].Value))
            {
                return false;
            }
            // An empty group 3 means there is no ":" part, so the single reference is already
            // fully checked.
            if (groups[3].Length == 0)
            {
                return true;
            }
            return IsValidColumn(groups[4].Value) && IsValidRow(groups[5].Value);
        }

        private static bool IsValidColumn(string column)
        {
            // Example: "XFD" gives 16384 and passes. "XFE" gives 16385 and fails, so "A1:XFE2" is
            // rejected.
            return GetColumnNumber(column) <= 16384;
        }

        private static bool IsValidRow(string row)
        {
            // The value from aaka must lie in 1..1048576, so a row of "0" or "0000000" is
            // rejected.
            int number = NumberFormatter.aaka(row);
            return number > 0 && number <= 1048576;
        }

        /// <summary>
        /// Reads the letters as base 26 with A=1, ignoring case: "AB" is 1*26+2=28 and "ab" gives
        /// the same. The regex caps input at three letters, so the largest value here is "ZZZ" =
        /// 18278.
        /// </summary>
        private static int GetColumnNumber(string column)
        {
            int number = 0;
            foreach (char letter in column)
            {
                number *= 26;
                number += char.ToUpperInvariant(letter) - 'A' + 1;
            }
            return number;
        }
    }
/// <summary>
/// Wraps a value together with its modulus. Each operation returns a new element with the same
/// modulus and leaves this one unchanged. Clone searches for a root through LucasSequence and
/// returns null when none is found.
/// </summary>
internal sealed class PrimeFieldElement : Measurement
    {
        private readonly BigNumber modulus;

        private readonly BigNumber value;

        /**
         * Construct an element of <code>GF(p)</code>.
         *
         * @param modulus The prime <code>p</code> of the finite field
         * <code>GF(p)</code>.
         * @param value The value of the element.
         */
        public PrimeFieldElement(BigNumber modulus, BigNumber value)
        {
            // The value must compare below the modulus through aham, or construction throws. Every
            // operation therefore reduces its result with ahaq against the modulus before it
            // builds the new element.
            if (value.aham(modulus) >= 0)
            {
                throw new System.ArgumentException("x value too large in field element");
            }

            this.modulus = modulus;
            this.value = value;
        }

        public override BigNumber GetDescriptor()
        {
            return value;
        }

        public override string GetName()
        {
            return "Fp";
        }

        public override int GetRank()
        {
            // The rank comes from calling ahak with no arguments on the modulus, not on the value.
            return modulus.ahak();
        }

        public BigNumber GetValue()
        {
            // Returns the stored modulus. GetDescriptor is what returns the element's own value.
            return modulus;
        }

        /**
         * return the sum of this element and another element.
         *
         * @param b the other element.
         * @return this + b
         */

        public override Measurement ApplyDescriptor(Measurement b)
        {
            // ApplyDescriptor, ApplyName, Combine and Add share one pattern: combine this value
            // with the other element's descriptor, then reduce with ahaq. Only the other element's
            // value is read, and its modulus is never compared with this one.
            return new PrimeFieldElement(modulus, value.ahag(b.GetDescriptor()).ahaq(modulus));
        }

        public override Measurement ApplyName(Measurement other)
        {
            return new PrimeFieldElement(modulus, value.ahar(other.GetDescriptor()).ahaq(modulus));
        }

        /**
         * return the product of this element and another element.
         *
         * @param b the other element.
         * @return this * b
         */

        public override Measurement Combine(Measurement b)
        {
            return new PrimeFieldElement(modulus, value.ahau(b.GetDescriptor()).ahaq(modulus));
        }

        /**
         * return the quotient of this element and another element.
         *
         * @param b the other element.
         * @return this / b
         */

        public override Measurement Add(Measurement b)
        {
            return new PrimeFieldElement(modulus,
                    value.ahau(b.GetDescriptor().ahas(modulus))
                            .ahaq(modulus));
        }

        public override Measurement Negate()
        {
            return new PrimeFieldElement(modulus, value.ahai().ahaq(modulus));
        }

        public override Measurement Invert()
        {
            // Calls ahau on the value with itself, the same call Combine makes with another
            // element's descriptor.
            return new PrimeFieldElement(modulus, value.ahau(value).ahaq(modulus));
        }

        /**
         * return the inverse of this element.
         *
         * @return 1/this.
         */

        public override Measurement Normalize()
        {
            // Unlike the other operations, the ahas result goes straight to the constructor with
            // no ahaq reduction. It therefore relies on ahas already returning a value below the
            // modulus.
            return new PrimeFieldElement(modulus, value.ahas(modulus));
        }

        /**
         * return a square root of this element, or null if there is none.
         *
         * @return sqrt(this).
         */

        public override Measurement Clone()
        {
            // A modulus that fails the ahan(0) test throws at once, before any root search starts.
            if (!modulus.ahan(0))
            {
                throw EnvironmentHelpers.CreateNotImplemented("even value of q");
            }
            // In this branch the candidate root comes from one ahag call with the modulus. No
            // random search takes place.
            if (modulus.ahan(1))
            {
                // p mod 4 == 3

                PrimeFieldElement z = new PrimeFieldElement(modulus, value.ahag(modulus.ahak(2).ahag(BigNumber.agzl), modulus));
                // The candidate is returned only if applying Invert to it reproduces this element,
                // and null is returned otherwise.
                if (z.Invert().Equals(this))
                {
                    return z;
                }
                return null;
            }
            // legendreExponent and its shifted forms t1 and t2 come from the modulus alone. t1 is
            // the exponent for the ahag test below, and t2 feeds the Lucas index k.
            BigNumber legendreExponent = modulus.ahar(BigNumber.agzl);
            BigNumber t1 = legendreExponent.ahak(1);
            // If the ahag test against the modulus does not yield agzl, there is no root and null
            // is returned before any random numbers are drawn.
            if (!value.ahag(t1, modulus).Equals(BigNumber.agzl))
            {
                return null;
            }
            BigNumber t2 = legendreExponent.ahak(2);
            BigNumber k = t2.ahaj(1).ahag(BigNumber.agzl);

            var g = value;
            /*
             * p mod 4 == 1
             */
            var t3 = g.ahaj(2).ahaq(modulus);
            BigNumber b;
            // Loops with no fixed bound. It only exits through the return of a verified root or
            // the return of null after a failed tt check.
            do
            {
                // Creates a new System.Random on every outer pass. The inner loop draws from it
                // repeatedly until a candidate fits.
                var random = new System.Random();
                do
                {
                    // Draws random values with the modulus's bit count. It rejects any that are
                    // not below the modulus, and any for which the test built from b, t3 and t1
                    // does not give legendreExponent.
                    b = new BigNumber(modulus.ahak(), random);
                }
                while (b.aham(modulus) >= 0 || !b.ahau(b).ahar(t3).ahag(t1, modulus).Equals(legendreExponent));

                // Index 0 of the result is read as tt and index 1 as rv.
                var result = LucasSequence(modulus, b, g, k);
                var tt = result[0];
                var rv = result[1];

                // rv is accepted only when combining it with itself through ahau and reducing
                // modulo the modulus gives t3. It is then adjusted and shifted by ahak(1) before
                // it is wrapped as the result.
                if (rv.ahau(rv).ahaq(modulus).Equals(t3))
                {
                    // When rv passes the ahan(0) test, the modulus is first added through ahag,
                    // and only then is the ahak(1) shift applied.
                    if (rv.ahan(0))
                    {
                        rv = rv.ahag(modulus);
                    }
                    rv = rv.ahak(1);
                    return new PrimeFieldElement(modulus, rv);
                }
                // A tt that is neither agzl nor legendreExponent ends the search with null. Either
                // of those two values sends the loop round again with a fresh b.
                if (!tt.Equals(BigNumber.agzl) && !tt.Equals(legendreExponent))
                {
                    return null;
                }
            }
            while (true);
        }

        /**
         * Lucas Sequence (IEEE P1363 A.2.3), from which a square root is generated.
         */

        private static BigNumber[] LucasSequence(BigNumber p, BigNumber alpha, BigNumber c, BigNumber k)
        {
            // The walk is driven by k's bit length and its lowest-set-bit position. Bits above the
            // lowest set bit go through the main loop, and the rest are handled after it.
            int bits = k.ahak();
            int lowestSetBit = k.ahau();
            BigNumber uh = BigNumber.agzl, vl = BigNumber.agzm, vh = alpha, ql = BigNumber.agzl, qh = BigNumber.agzl;

            // Steps from the highest bit down to one above the lowest set bit. Each k.ahan(i)
            // result chooses which pair of update formulas advances uh, vl, vh, ql and qh.
            for (int i = bits - 1; i >= lowestSetBit + 1; i--)
            {
                ql = ql.ahau(qh).ahaq(p);
                if (k.ahan(i))
                {
                    qh = ql.ahau(c).ahaq(p);
                    uh = uh.ahau(vh).ahaq(p);
                    vl = vh.ahau(vl).ahar(alpha.ahau(ql)).ahaq(p);
                    vh = vh.ahau(vh).ahar(qh.ahaj(1)).ahaq(p);
                }
                else
                {
                    qh = ql;
                    uh = uh.ahau(vl).ahar(ql).ahaq(p);
                    vh = vh.ahau(vl).ahar(alpha.ahau(ql)).ahaq(p);
                    vl = vl.ahau(vl).ahar(ql.ahaj(1)).ahaq(p);
                }
            }
            // This fixed step handles the lowest set bit itself. It uses the same updates as the
            // main loop's set-bit branch, minus the vh update.
            ql = ql.ahau(qh).ahaq(p);
            qh = ql.ahau(c).ahaq(p);
            uh = uh.ahau(vl).ahar(ql).ahaq(p);
            vl = vh.ahau(vl).ahar(alpha.ahau(ql)).ahaq(p);
            ql = ql.ahau(qh).ahaq(p);

            // Runs lowestSetBit times for the trailing positions and updates only uh, vl and ql.
            // If k has no trailing zeros in this sense, the loop does not run.
            for (int i = 1; i <= lowestSetBit; i++)
            {
                uh = uh.ahau(vl).ahaq(p);
                vl = vl.ahau(vl).ahar(ql.ahaj(1)).ahaq(p);
                ql = ql.ahau(ql).ahaq(p);
            }

            // Clone reads element 0 as tt and element 1 as rv.
            return new[] { uh, vl };
        }

        /// <summary>
        /// Equal means the same reference, or another PrimeFieldElement with an equal modulus whose
        /// descriptor matches under IsDescriptorEqual.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            var other = obj as PrimeFieldElement;

            if (other == null)
            {
                return false;
            }

            return this.IsEqualTo(other);
        }

        protected bool IsEqualTo(PrimeFieldElement other)
        {
            return modulus.Equals(other.modulus) && IsDescriptorEqual(other);
        }

        public override int GetHashCode()
        {
            // XORs the modulus hash with the base hash, so equal elements agree only if the base
            // hash follows the same descriptor that equality uses.
            return modulus.GetHashCode() ^ base.GetHashCode();
        }
    }
internal static partial class DocumentLoader3
    {
        /// <summary>
        /// List of supported font formats.
        /// </summary>
        private static readonly List<FontFormat> supportedFormats =
            new List<FontFormat>
            {
                FontFormat.GetOpenType(), FontFormat.GetTrueType(), FontFormat.GetEmbeddedOpenType(), FontFormat.GetWoff(), FontFormat.GetWoff2()
            };

        /// <summary>
        /// Creates font resource from specified file.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <returns>Font resource.</returns>
        internal static FontResourceBase2 LoadFile(string filePath)
        {
            // A null path throws ArgumentNullException. A path rejected by PathValidator.aswa
            // throws ArgumentException.
            if (filePath == null)
            {
                throw new System.ArgumentNullException("filePath");
            }
            if (!PathValidator.aswa(filePath))
            {
                throw new System.ArgumentException("Specified file path is invalid", "filePath");
            }
            FileInfo fileInfo = new System.IO.FileInfo(filePath);
            // A missing file returns null rather than throwing, so callers must check the result.
            if (!fileInfo.Exists)
            {
                return null;
            }
            // Prepare name.
            string name = fileInfo.Name;
            // Create font resource.
            var stream = fileInfo.OpenRead();
            FontResourceBase2 code = null;
            try
            {
                // The format is passed as undefined, so aiec gets no format hint from the caller.
                // If aiec throws, code stays null and the finally block closes the stream before
                // the exception propagates.
                code = aiec(stream, name, FontFormat.GetUndefined());
            }
            finally
            {
                // The stream stays open only for the font resource that was made from it.
                if (code == null)
                {
                    stream.Close();
                }
            }
            return code;
        }

        /// <summary>
        /// Creates font resource from base64-encoded content.
        /// </summary>
        /// <param name="base64Content">String with base64-encoded content.</param>
        /// <param name="name">Name of font resource.</param>
        /// <param name="format">Font format.</param>
        /// <returns>Font resource.</returns>
        internal static FontResourceBase2 LoadFromBase64(string base64Content, string name, FontFormat format)
        {
            // Checks run in order: base64 content first, then a null name, then a whitespace-only
            // name. The decoded bytes go into a new MemoryStream, which is closed only when aiec
            // returns null.
            if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
            {
                throw new System.ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces", "base64Content");
            }
            if (name == null)
            {
                throw new System.ArgumentNullException("name");
            }
            if (TextDirectionHelper.IsWhiteSpaceOnly(name))
            {
                throw new System.ArgumentException("Name cannot be empty", "name");
            }
            // Create temporary stream.
            var stream = new System.IO.MemoryStream();
            // Convert from base64 to stream.
            Base64DataUri.WriteBase64ToStream(base64Content, stream, true);
            // Create font resource.
            var code = aiec(stream, name, format);
            // Close temporary stream.
            if (code == null)
            {
                stream.Close();
            }
            // Result.
            return code;
        }
    }
/// <summary>
/// Represents a TIFF IFD entry backed by a TiffTagReader. When Encode applies, it writes the
/// entry's current value and moves the stored offsets of its external-data tags by the same
/// distance.
/// </summary>
internal sealed class TiffIfd : CurveBase2, INumericSource
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TiffTagReader tags;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isModified;

        public TiffIfd(uint position, uint length, MetadataNode parent, RawTagEntry entry, TiffTagReader tagReader)
            : base(position, length, parent, entry)
        {
            tags = tagReader;
        }

        public override TagKind GetKind()
        {
            return TagKind.Extends;
        }

        public TiffTagReader GetValue()
        {
            return tags;
        }

        /// <summary>
        /// The count of tags from the reader is returned as a ushort.
        /// </summary>
        public ushort GetUShort()
        {
            return (ushort)GetValue().GetTags().Count;
        }

        /// <summary>
        /// A true isModified flag wins; otherwise the base class decides. SetIsModified is the only
        /// writer of the flag.
        /// </summary>
        public override bool __n3d3a011edae1c02bd6f3119f()
        {
            if (GetIsModified())
            {
                return true;
            }
            return base.__n3d3a011edae1c02bd6f3119f();
        }

        public bool GetIsModified()
        {
            return isModified;
        }

        public void SetIsModified(bool isExtension)
        {
            isModified = isExtension;
        }

        public override void Encode(BinaryCodec a)
        {
            // Does nothing unless the inherited check is true. In that case it writes CurrentValue
            // first and then fixes the offsets of the child tags.
            if (__n4cddd6feb770c8b99f4232b6())
            {
                ExifTagHelper.SetValue(GetPointFormat(), (ByteConverter)a, CurrentValue());

                // The difference is taken as ulong and narrowed to int. Original 100 and current
                // 160 give 60. Original 160 and current 100 wrap as ulong, and in an unchecked
                // context the cast gives -60.
                int delta = (int)((ulong)CurrentValue() - (ulong)GetOriginalValue());
                foreach (RawTagEntry entry in GetValue().GetTags())
                {
                    // Only entries whose data lies outside the entry are changed. Their stored
                    // offset is read, moved by delta through OffsetMath.AddOffset and written back
                    // with the same ByteConverter.
                    if (entry.HasExternalData())
                    {
                        uint offset = ExifTagHelper.GetValue(entry, (ByteConverter)a);
                        offset = OffsetMath.AddOffset(offset, delta);
                        ExifTagHelper.SetValue(entry, (ByteConverter)a, offset);
                    }
                }
            }
        }

        public override string ToString()
        {
            // The doubled braces produce literal braces around the value. Index 3, id 34665 and
            // value 512 would give "[3] ifd 34665 {512} +" followed by the last argument.
            string str = "[{0}] ifd {1} {{{2}}} +{3}";
            string result = string.Format(str, GetCurveParams().GetIndex(), GetPointFormat().GetId(), CurrentValue(), __n2fabd0ddf3efd3f864dde647());
            return result;
        }
    }
/// <summary>
/// A mutable pair with public fields and no checks on the values.
/// </summary>
internal sealed class IntPair
    {
        public int Height;

        public int Width;

        /// <summary>
        /// The constructor takes width first, although Height is declared first.
        /// </summary>
        public IntPair(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
/// <summary>
/// Lists ISO as the only file type it can build. Each CreateHandler call returns a fresh
/// IsoArchiveHandler.
/// </summary>
internal sealed class IsoCompressionConverter : ResourceBase
    {
        public static readonly System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType> CanBuild =
            new[]
            {
                GalnoRas.Conversion.FileTypes.CompressionFileType.Iso,
            };
        public override IConvertibleDocument CreateHandler()
        {
            return new IsoArchiveHandler();
        }
    }
/// <summary>
/// Describes one TIFF tag as a metadata property. The name is the tag id's text and the property
/// type comes from MapMetadataType. An optional access filter can restrict access to Read, and
/// CreateTag turns a property value back into the matching typed TIFF tag.
/// </summary>
internal sealed class TiffTagDescriptor : GalnoRas.Metadata.Common.PropertyDescriptor
    {
        /// <summary>
        /// The type
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Metadata.Formats.Image.TiffTagType tagType;

        /// <summary>
        /// The tag id
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Metadata.Formats.Image.TiffTagID tagId;

        /// <summary>
        /// The source
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ICharClassifier accessFilter;

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffTagDescriptor"/> class.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <param name="tagType">The tag type.</param>
        /// <param name="accessLevel">The access level.</param>
        /// <param name="valueInterpreter">The value interpreter.</param>
        /// <param name="tags">The privacy tags.</param>
        internal TiffTagDescriptor(
            GalnoRas.Metadata.Formats.Image.TiffTagID tagId, 
            GalnoRas.Metadata.Formats.Image.TiffTagType tagType, 
            GalnoRas.Metadata.Common.PropertyAccessLevels accessLevel, 
            GalnoRas.Metadata.Common.ValueInterpreter valueInterpreter, 
            GalnoRas.Metadata.Tagging.PropertyTag[] tags)
            : base(tagId.ToString(), MapMetadataType(tagType), accessLevel, valueInterpreter, tags)
        {
            // MapMetadataType runs inside the base-constructor call before these setters. An
            // unmapped tag type therefore throws before any field is set.
            this.SetTagId(tagId);
            this.SetTagType(tagType);
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public GalnoRas.Metadata.Formats.Image.TiffTagType GetTagType() => this.tagType;

        /// <summary>
        /// Gets the tag id.
        /// </summary>
        /// <value>
        /// The tag id.
        /// </value>
        public GalnoRas.Metadata.Formats.Image.TiffTagID GetTagId() => this.tagId;

        /// <summary>
        /// Gets the access level.
        /// </summary>
        /// <value>
        /// The access level.
        /// </value>
        public override GalnoRas.Metadata.Common.PropertyAccessLevels AccessLevel
        {
            get
            {
                // With no filter set, the base level applies unchanged. With a filter set, a tag
                // id for which IsLetter returns false is reported as Read only.
                if (this.GetAccessFilter() != null)
                {
                    if (!this.GetAccessFilter().IsLetter((ushort)this.GetTagId()))
                    {
                        return GalnoRas.Metadata.Common.PropertyAccessLevels.Read;
                    }
                }
                return base.AccessLevel;       
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        internal ICharClassifier GetAccessFilter() => this.accessFilter;
        #endregion

        #region Methods
        /// <summary>
        /// Sets the type.
        /// </summary>
        /// <param name="tagType">The type.</param>
        private void SetTagType(GalnoRas.Metadata.Formats.Image.TiffTagType tagType)
        {
            this.tagType = tagType;
        }

        /// <summary>
        /// Sets the tag id.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        private void SetTagId(GalnoRas.Metadata.Formats.Image.TiffTagID tagId)
        {
            this.tagId = tagId;
        }

        /// <summary>
        /// Sets the source.
        /// </summary>
        /// <param name="source">The source.</param>
        internal void SetAccessFilter(ICharClassifier source)
        {
            // Set after construction. Passing null removes the restriction, so AccessLevel falls
            // back to the base level.
            this.accessFilter = source;
        }

        /// <summary>
        /// Creates a tag from the value.
        /// </summary>
        /// <param name="value">The value.</param>
        internal GalnoRas.Metadata.Formats.Image.TiffTag CreateTag(GalnoRas.Metadata.Common.PropertyValue value)
        {
            // Returns null for a null value or for a value whose Type differs from this
            // descriptor's mapped type. A tag type not listed in the switch also falls through to
            // null.
            if (!value.IsNull())
            {
                if (this.Type == value.Type)
                {
                    // Each cast must match the array type that MapMetadataType assigns to the tag
                    // type, for example int[] for Short and SByte and double[] for Rational. Any
                    // other RawValue type throws InvalidCastException.
                    switch (this.GetTagType())
                    {
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.Byte:
                            return new GalnoRas.Metadata.Formats.Image.TiffByteTag(this.GetTagId(), (byte[])value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.Ascii:
                            return new GalnoRas.Metadata.Formats.Image.TiffAsciiTag(this.GetTagId(), (string)value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.Short:
                            return GalnoRas.Metadata.Formats.Image.TiffShortTag.Create(this.GetTagId(), (int[])value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.Long:
                            return GalnoRas.Metadata.Formats.Image.TiffLongTag.Create(this.GetTagId(), (long[])value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.Rational:
                            return GalnoRas.Metadata.Formats.Image.TiffRationalTag.Create(this.GetTagId(), (double[])value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.SByte:
                            return GalnoRas.Metadata.Formats.Image.TiffSByteTag.Create(this.GetTagId(), (int[])value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.Undefined:
                            return new GalnoRas.Metadata.Formats.Image.TiffUndefinedTag(this.GetTagId(), (byte[])value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.SShort:
                            return GalnoRas.Metadata.Formats.Image.TiffSShortTag.Create(this.GetTagId(), (int[])value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.SLong:
                            return new GalnoRas.Metadata.Formats.Image.TiffSLongTag(this.GetTagId(), (int[])value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.SRational:
                            return GalnoRas.Metadata.Formats.Image.TiffSRationalTag.Create(this.GetTagId(), (double[])value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.Float:
                            return GalnoRas.Metadata.Formats.Image.TiffFloatTag.Create(this.GetTagId(), (double[])value.RawValue);
                        case GalnoRas.Metadata.Formats.Image.TiffTagType.Double:
                            return new GalnoRas.Metadata.Formats.Image.TiffDoubleTag(this.GetTagId(), (double[])value.RawValue);
                    }
                }
            }
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Converts the type of the tag.
        /// </summary>
        /// <param name="tagType">Type of the tag.</param>
        /// <returns>value type for specified tag type</returns>
        /// <exception cref="System.InvalidOperationException">Could not convert the tag type properly</exception>
        internal static GalnoRas.Metadata.Common.MetadataPropertyType MapMetadataType(GalnoRas.Metadata.Formats.Image.TiffTagType tagType)
        {
            // Several tag types share a property type: Byte and Undefined both map to ByteArray,
            // and the four rational and floating kinds map to DoubleArray.
            switch (tagType)
            {
                case GalnoRas.Metadata.Formats.Image.TiffTagType.Byte:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.ByteArray;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.Ascii:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.String;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.Short:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.IntegerArray;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.Long:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.LongArray;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.Rational:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.DoubleArray;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.SByte:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.IntegerArray;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.Undefined:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.ByteArray;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.SShort:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.IntegerArray;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.SLong:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.IntegerArray;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.SRational:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.DoubleArray;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.Float:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.DoubleArray;
                case GalnoRas.Metadata.Formats.Image.TiffTagType.Double:
                    return GalnoRas.Metadata.Common.MetadataPropertyType.DoubleArray;
            }
            // Reached only for tag types missing from the switch, and the descriptor constructor
            // then fails with this exception.
            throw new System.InvalidOperationException("Could not convert the tag type properly");
        }

        #endregion
    }
