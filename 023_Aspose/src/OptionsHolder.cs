using System;

internal class OptionsHolder : BaseOptions {
    private ralnono settings;

    public OptionsHolder(bqu owner, ralnono initialSettings, hjd extra) : base(owner, initialSettings, extra) {
        // The settings start as a fresh ralnono built from fgb.ObjectBounds. initialSettings only
        // reaches the base constructor.
        this.settings = new ralnono(fgb.ObjectBounds);
    }

    public ralnono GetSettings() {
        return this.settings;
    }

    public void SetSettings(ralnono value) {
        // Null is refused, so GetSettings always returns an instance.
        if (value == null) {
            throw new ArgumentNullException(box.ptz(2079552213));
        }

        this.settings = value;
    }
}
