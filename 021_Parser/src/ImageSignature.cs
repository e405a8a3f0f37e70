using System;

/// <summary>
/// Represents an immutable signature made of a flag, a label and a font descriptor.
/// </summary>
internal sealed partial class ImageSignature : ReaderBase, IEquatable<ImageSignature>
{
    /// <summary>
    /// A static instance of <see cref="ImageSignature"/> with default values.
    /// </summary>
    public static readonly ImageSignature Empty = new ImageSignature();
    /// <summary>
    /// Fields are set only through private setters in the constructors, so instances do not change
    /// after construction.
    /// </summary>
    private bool _isFlagged;
    private string _label;
    private FontDescriptor _descriptor;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageSignature"/> class.
    /// </summary>
    /// <param name="isFlagged">
    /// The value of the flag.
    /// </param>
    /// <param name="label">
    /// The label.
    /// </param>
    public ImageSignature(bool isFlagged,
        string label)
        : base(ItemKind.Image)
    {
        // This overload uses the shared empty descriptor, so Descriptor is never null.
        IsFlagged = isFlagged;
        Descriptor = FontDescriptor.Empty;
        // A null label is stored as an empty string so Equals and GetHashCode can use Label
        // without null checks.
        Label = label == null ? string.Empty : label;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageSignature"/> class.
    /// </summary>
    /// <param name="descriptor">
    /// The font descriptor; the flag is set when it is bold or italic.
    /// </param>
    /// <param name="label">
    /// The label.
    /// </param>
    public ImageSignature(
        FontDescriptor descriptor,
        string label
        )
        : base(ItemKind.Image)
    {
        if (descriptor == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844074678));
        }

        Descriptor = descriptor;
        Label = label == null ? string.Empty : label;
        // The flag is derived from the descriptor, not passed in; set after Descriptor so it
        // matches it.
        IsFlagged = descriptor.GetBold() || descriptor.GetItalic();

    }

    /// <summary>
    /// Gets a value of the flag.
    /// </summary>
    public bool IsFlagged
    {
        get
        {
            return _isFlagged;
        }
        private set
        {
            _isFlagged = value;
        }
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    public string Label
    {
        get
        {
            return _label;
        }
        private set
        {
            _label = value;
        }
    }

    /// <summary>
    /// Gets the <see cref="FontDescriptor"/>.
    /// </summary>
    public FontDescriptor Descriptor
    {
        get
        {
            return _descriptor;
        }
        private set
        {
            _descriptor = value;
        }
    }

    /// <summary>
    /// Indicates whether the current signature is equal to another
    /// signature instance.
    /// </summary>
    /// <param name="other">
    /// An object to compare with this object.
    /// </param>
    /// <returns>
    /// <c>true</c> if the current object is equal to the <paramref name="other"/> object; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(ImageSignature other)
    {
        if (other == null)
        {
            return false;
        }
        // Equality needs descriptor, label (ordinal, case-sensitive) and flag all to match.
        var descriptor = this.Descriptor.Equals(other.Descriptor);
        var label = this.Label == other.Label;
        return this.IsFlagged == other.IsFlagged &&
               descriptor & label;
    }

    /// <summary>
    /// Determines whether the current signature is equal to another
    /// object.
    /// </summary>
    /// <param name="obj">
    /// An object to compare with this object.
    /// </param>
    /// <returns>
    /// <c>true</c> if the current object is equal to the other parameter; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        return Equals(obj as ImageSignature);
    }

    /// <summary>
    /// Determines whether the specified signatures are equal.
    /// </summary>
    /// <param name="signature1">
    /// The first <see cref="ImageSignature"/>.
    /// </param>
    /// <param name="signature2">
    /// The second <see cref="ImageSignature"/>.
    /// </param>
    /// <returns>
    /// <c>true</c> if the specified signatures are equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool operator ==(
        ImageSignature signature1,
        ImageSignature signature2)
    {
        // The object casts compare references, which avoids calling this operator again; two nulls
        // compare equal here.
        if ((object)signature1 == (object)signature2)
        {
            return true;
        }
        // A null left side with a non-null right side is unequal; Equals handles a null right
        // side.
        if ((object)signature1 == null)
        {
            return false;
        }
        return signature1.Equals(signature2);
    }

    /// <summary>
    /// Determines whether the specified signatures are not equal.
    /// </summary>
    /// <param name="signature1">
    /// The first <see cref="ImageSignature"/>.
    /// </param>
    /// <param name="signature2">
    /// The second <see cref="ImageSignature"/>.
    /// </param>
    /// <returns>
    /// <c>true</c> if the specified signatures are not equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool operator !=(
        ImageSignature signature1,
        ImageSignature signature2)
    {
        return !(signature1 == signature2);
    }

    /// <summary>
    /// Gets a hash value for this instance.
    /// </summary>
    /// <returns>
    /// An integer value that specifies a hash value for this instance.
    /// </returns>
    public override int GetHashCode()
    {
        // Combines the same three members Equals compares, so equal signatures hash alike.
        return this.Label.GetHashCode()
            ^ this.Descriptor.GetHashCode()
            ^ this.IsFlagged.GetHashCode();
    }
}
