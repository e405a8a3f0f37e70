/*
 * Holds one media entry's stream, text fields, placement and flags, and fills several of them from
 * a CSS-style option string. Parse reads each attribute, picks a branch by the name's length and
 * then by one character, and only then compares the full name to a pooled string before storing
 * the value. Lengths go through StyleFormatter.ParseLength with the caller's size as reference,
 * and some fields take the result only when it passes a range check.
 */
using System;
using System.IO;

internal sealed class MediaItem {
    private Stream source;
    private String title;
    private String artist;
    private String path;
    private int start;
    private int end;
    private int width;
    private int height;
    internal bool Selected;
    internal int Number;
    internal CellData Container;
    internal String Label;
    internal int Offset;
    /// <summary>
    /// New items start centred, enabled and visible.
    /// </summary>
    private Anchor kind = Anchor.Center;
    private bool enabled = true;
    private bool visible = true;
    /// <summary>
    /// Order stays -1 until something assigns it.
    /// </summary>
    internal int Order = -1;
    internal MediaItem(CellData document, int number) {
        this.Number = number;
        this.Container = document;
        // Both constructors give start, end, width and height the same -100000 value, which stays
        // until a setter or Parse replaces it.
        this.start = this.end = this.width = this.height = -100000;
    }

    /// <summary>
    /// Without a container the item is numbered -1.
    /// </summary>
    internal MediaItem() {
        this.Number = -1;
        this.start = this.end = this.width = this.height = -100000;
    }

    public String Path() {
        return this.path;
    }

    public void SetPath(String str) {
        this.path = str;
    }

    public Stream Source() {
        return this.source;
    }

    public void SetSource(Stream stream) {
        this.source = stream;
    }

    public String Title() {
        return this.title;
    }

    public void SetTitle(String str) {
        this.title = str;
    }

    public String Artist() {
        return this.artist;
    }

    public void SetArtist(String str) {
        this.artist = str;
    }

    public int Start() {
        return this.start;
    }

    public void SetStart(int number) {
        this.start = number;
    }

    public int End() {
        return this.end;
    }

    public void SetEnd(int number) {
        this.end = number;
    }

    public int Width() {
        return this.width;
    }

    public void SetWidth(int number) {
        this.width = number;
    }

    public int Height() {
        return this.height;
    }

    public void SetHeight(int number) {
        this.height = number;
    }

    public Anchor Kind() {
        return this.kind;
    }

    public void SetKind(Anchor alignmentType) {
        this.kind = alignmentType;
    }

    public bool Enabled() {
        return this.enabled;
    }

    public void SetEnabled(bool setOrigin) {
        this.enabled = setOrigin;
    }

    public bool Visible() {
        return this.visible;
    }

    public void SetVisible(bool setDimensions) {
        this.visible = setDimensions;
    }

    internal void Parse(String optionsString, int size) {
        // A null or empty string leaves every field as it was.
        if (!String.IsNullOrEmpty(optionsString)) {
            CssParser parser = new CssParser();
            parser.Load(optionsString);
            foreach( StyleAttribute attribute in parser.GetAttributes() ) {
                String s = attribute.GetName().ToLower();
                if (s == null) {
                    continue;
                }

                int length = s.Length;
                // Switching on length and one letter narrows the candidates before the full
                // comparison, so a name of an unlisted length is skipped with no comparison at
                // all.
                switch(length) {
                case 5:
                    char ss = s[0];
                    switch(ss) {
                    // Names of length 5 are told apart by their first letter.
                    case 'f':
                        if (s == StringPool.Lookup(-187816308)) {
                            this.Label = attribute.GetValue();
                        }

                        break;
                    case 'w':
                        if (s == StringPool.Lookup(-187870036)) {
                            int widthValue = (int) StyleFormatter.ParseLength((double) size, attribute.GetValue(), -1);
                            // Width and height are stored only when the parsed length is above
                            // zero, so zero or a negative result keeps the previous value.
                            if (widthValue > 0) {
                                this.SetWidth(widthValue);
                            }
                        }

                        break;
                    }

                    break;
                case 6:
                    if (s == StringPool.Lookup(-187869850)) {
                        int heightValue = (int) StyleFormatter.ParseLength((double) size, attribute.GetValue(), -1);
                        if (heightValue > 0) {
                            this.SetHeight(heightValue);
                        }
                    }

                    break;
                case 7:
                    if (s == StringPool.Lookup(-187848627)) {
                        // The number is replaced only when the text passes
                        // NumericText.IsValidNumber, so a non-numeric value keeps the
                        // constructor's number.
                        if (NumericText.IsValidNumber(attribute.GetValue())) {
                            this.Number = StringConverter.ParseInt(attribute.GetValue());
                        }
                    }

                    break;
                case 10:
                    // Names of length 10 are told apart by their second letter.
                    char second = s[1];
                    switch(second) {
                    case 'a':
                        if (s == StringPool.Lookup(-187869861)) {
                            // End and start are stored whatever ParseLength returns, negative
                            // values included.
                            this.SetEnd((int) StyleFormatter.ParseLength((double) size, attribute.GetValue(), -1));
                        }

                        break;
                    case 's':
                        if (s == StringPool.Lookup(-187847384)) {
                            int offsetValue = (int) StyleFormatter.ParseLength((double) size, attribute.GetValue(), -1);
                            // Offset accepts zero, unlike width and height, and ignores negative
                            // values.
                            if (offsetValue >= 0) {
                                this.Offset = offsetValue;
                            }
                        }

                        break;
                    }

                    break;
                case 11:
                    if (s == StringPool.Lookup(-187869935)) {
                        this.SetStart((int) StyleFormatter.ParseLength((double) size, attribute.GetValue(), -1));
                    }

                    break;
                }
            }
        }
    }
}
