/*
 * Exposes a CR2 file's personal-function settings as read-only unsigned 16-bit properties over a
 * keyed value store inherited from RawDictionaryBasePackage. Each setting is a pair. The public
 * getter fetches the entry by its string key, converts it to long with 0L passed as the fallback,
 * and narrows it to UInt16. The internal setter widens the UInt16 to long and stores it under the
 * same key. Code inside this assembly fills the package through the setters, while outside callers
 * can only read, and the pairs share no state but that store, so they can be set and read in any
 * order.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    // A metadata package provides information about a PersonalFuncsSection.
    [ComVisible(false)]
    public sealed class Cr2PersonalFuncsPackage : RawDictionaryBasePackage
    {
        // Gets custom functions registration.
        public UInt16 PF0CustomFuncRegistration
        {
            // The key string here must match the one in the setter exactly; a mismatch would make
            // the getter look up an entry the setter never writes.
            get { return (UInt16)GetValue("PF0CustomFuncRegistration").ToStruct<long>(0L); }
        }
        /// <summary>
        /// Internal, so only code in this assembly can fill the package; public callers see the
        /// value only through the property above.
        /// </summary>
        internal void SetPF0CustomFuncRegistration(UInt16 value)
        {
            // Widening UInt16 to long is lossless, so any value from 0 through 65535 stored here
            // reads back unchanged through the getter.
            SetValue("PF0CustomFuncRegistration", (long)value);
        }

        // Gets disabled shooting modes.
        public UInt16 PF1DisableShootingModes
        {
            // In an unchecked context the cast from long to UInt16 keeps only the low 16 bits, so
            // a stored 65537 (0x10001) would read back as 1. Values from the setter never exceed
            // 65535, so only entries written by other means can be narrowed.
            get { return (UInt16)GetValue("PF1DisableShootingModes").ToStruct<long>(0L); }
        }
        internal void SetPF1DisableShootingModes(UInt16 value)
        {
            // Stored as long, the same type the getter asks ToStruct for, so the read converts
            // back to the type it was written as.
            SetValue("PF1DisableShootingModes", (long)value);
        }

        // Gets disabled metering modes.
        public UInt16 PF2DisableMeteringModes
        {
            // 0L is the fallback argument passed to ToStruct; if that is what comes back for an
            // entry never set, this property reads 0, which cannot be told apart from a stored
            // zero.
            get { return (UInt16)GetValue("PF2DisableMeteringModes").ToStruct<long>(0L); }
        }
        internal void SetPF2DisableMeteringModes(UInt16 value)
        {
            SetValue("PF2DisableMeteringModes", (long)value);
        }

        // Gets manual exposure metering.
        public UInt16 PF3ManualExposureMetering
        {
            // Every getter in this class repeats one lookup, convert and narrow expression that
            // differs only in the key, so a change to the conversion must be made in each of them.
            get { return (UInt16)GetValue("PF3ManualExposureMetering").ToStruct<long>(0L); }
        }
        internal void SetPF3ManualExposureMetering(UInt16 value)
        {
            SetValue("PF3ManualExposureMetering", (long)value);
        }

        // Gets exposure time limits.
        public UInt16 PF4ExposureTimeLimits
        {
            // The result is a raw stored number; this class attaches no units or meaning to it, so
            // any interpretation belongs to the caller.
            get { return (UInt16)GetValue("PF4ExposureTimeLimits").ToStruct<long>(0L); }
        }
        internal void SetPF4ExposureTimeLimits(UInt16 value)
        {
            SetValue("PF4ExposureTimeLimits", (long)value);
        }

        // Gets aperture limits.
        public UInt16 PF5ApertureLimits
        {
            get { return (UInt16)GetValue("PF5ApertureLimits").ToStruct<long>(0L); }
        }
        /// <summary>
        /// No range check happens before storing; whatever UInt16 the caller passes is kept as is.
        /// </summary>
        internal void SetPF5ApertureLimits(UInt16 value)
        {
            SetValue("PF5ApertureLimits", (long)value);
        }

        // Gets default preset shooting modes.
        public UInt16 PF6PresetShootingModes
        {
            // Each access does a fresh lookup by key and nothing is cached in this class, so the
            // next read sees a later setter call.
            get { return (UInt16)GetValue("PF6PresetShootingModes").ToStruct<long>(0L); }
        }
        internal void SetPF6PresetShootingModes(UInt16 value)
        {
            SetValue("PF6PresetShootingModes", (long)value);
        }

        // Gets continuous shooting for bracket mode.
        public UInt16 PF7BracketContinuousShoot
        {
            get { return (UInt16)GetValue("PF7BracketContinuousShoot").ToStruct<long>(0L); }
        }
        internal void SetPF7BracketContinuousShoot(UInt16 value)
        {
            SetValue("PF7BracketContinuousShoot", (long)value);
        }

        // Gets set number of bracketed shots.
        public UInt16 PF8SetBracketShots
        {
            get { return (UInt16)GetValue("PF8SetBracketShots").ToStruct<long>(0L); }
        }
        internal void SetPF8SetBracketShots(UInt16 value)
        {
            SetValue("PF8SetBracketShots", (long)value);
        }

        // Gets change of bracketing sequence.
        public UInt16 PF9ChangeBracketSequence
        {
            get { return (UInt16)GetValue("PF9ChangeBracketSequence").ToStruct<long>(0L); }
        }
        internal void SetPF9ChangeBracketSequence(UInt16 value)
        {
            SetValue("PF9ChangeBracketSequence", (long)value);
        }

        // Gets whether program shift is retained.
        public UInt16 PF10RetainProgramShift
        {
            // Settings like this one are stored as numbers, not bools: the getter returns whatever
            // UInt16 was stored, not just 0 or 1.
            get { return (UInt16)GetValue("PF10RetainProgramShift").ToStruct<long>(0L); }
        }
        internal void SetPF10RetainProgramShift(UInt16 value)
        {
            SetValue("PF10RetainProgramShift", (long)value);
        }

        // Gets drive priority.
        public UInt16 PF13DrivePriority
        {
            get { return (UInt16)GetValue("PF13DrivePriority").ToStruct<long>(0L); }
        }
        internal void SetPF13DrivePriority(UInt16 value)
        {
            SetValue("PF13DrivePriority", (long)value);
        }

        // Gets focusing search disabling.
        public UInt16 PF14DisableFocusSearch
        {
            get { return (UInt16)GetValue("PF14DisableFocusSearch").ToStruct<long>(0L); }
        }
        internal void SetPF14DisableFocusSearch(UInt16 value)
        {
            SetValue("PF14DisableFocusSearch", (long)value);
        }

        // Gets AF assist beam disabling.
        public UInt16 PF15DisableAFAssistBeam
        {
            // Although named as a disable flag, the property returns the stored number unchanged;
            // the code applies no inversion or boolean test.
            get { return (UInt16)GetValue("PF15DisableAFAssistBeam").ToStruct<long>(0L); }
        }
        internal void SetPF15DisableAFAssistBeam(UInt16 value)
        {
            SetValue("PF15DisableAFAssistBeam", (long)value);
        }

        // Gets auto focus point shooting.
        public UInt16 PF16AutoFocusPointShoot
        {
            get { return (UInt16)GetValue("PF16AutoFocusPointShoot").ToStruct<long>(0L); }
        }
        internal void SetPF16AutoFocusPointShoot(UInt16 value)
        {
            SetValue("PF16AutoFocusPointShoot", (long)value);
        }

        // Gets AF point selection disabling.
        public UInt16 PF17DisableAFPointSel
        {
            get { return (UInt16)GetValue("PF17DisableAFPointSel").ToStruct<long>(0L); }
        }
        internal void SetPF17DisableAFPointSel(UInt16 value)
        {
            SetValue("PF17DisableAFPointSel", (long)value);
        }

        // Gets AF Point auto-selection mode.
        public UInt16 PF18EnableAutoAFPointSel
        {
            // Enable and disable settings go through the same numeric path, so any nonzero value
            // reaches the caller as written.
            get { return (UInt16)GetValue("PF18EnableAutoAFPointSel").ToStruct<long>(0L); }
        }
        internal void SetPF18EnableAutoAFPointSel(UInt16 value)
        {
            SetValue("PF18EnableAutoAFPointSel", (long)value);
        }

        // Gets continuous shooting speed.
        public UInt16 PF19ContinuousShootSpeed
        {
            get { return (UInt16)GetValue("PF19ContinuousShootSpeed").ToStruct<long>(0L); }
        }
        internal void SetPF19ContinuousShootSpeed(UInt16 value)
        {
            SetValue("PF19ContinuousShootSpeed", (long)value);
        }

        // Gets limit number of continuous shots.
        public UInt16 PF20LimitContinousShots
        {
            get { return (UInt16)GetValue("PF20LimitContinousShots").ToStruct<long>(0L); }
        }
        internal void SetPF20LimitContinousShots(UInt16 value)
        {
            SetValue("PF20LimitContinousShots", (long)value);
        }

        // Gets quiet operation mode.
        public UInt16 PF21EnableQuietOperation
        {
            get { return (UInt16)GetValue("PF21EnableQuietOperation").ToStruct<long>(0L); }
        }
        internal void SetPF21EnableQuietOperation(UInt16 value)
        {
            SetValue("PF21EnableQuietOperation", (long)value);
        }

        // Gets timer lengths.
        public UInt16 PF23SetTimerLengths
        {
            get { return (UInt16)GetValue("PF23SetTimerLengths").ToStruct<long>(0L); }
        }
        internal void SetPF23SetTimerLengths(UInt16 value)
        {
            SetValue("PF23SetTimerLengths", (long)value);
        }

        // Gets LCD lighting during bulb exposure.
        public UInt16 PF24LightLCDDuringBulb
        {
            get { return (UInt16)GetValue("PF24LightLCDDuringBulb").ToStruct<long>(0L); }
        }
        internal void SetPF24LightLCDDuringBulb(UInt16 value)
        {
            SetValue("PF24LightLCDDuringBulb", (long)value);
        }

        // Gets default clear settings.
        public UInt16 PF25DefaultClearSettings
        {
            // Reading this property only reports the stored number and changes nothing in this
            // class.
            get { return (UInt16)GetValue("PF25DefaultClearSettings").ToStruct<long>(0L); }
        }
        internal void SetPF25DefaultClearSettings(UInt16 value)
        {
            SetValue("PF25DefaultClearSettings", (long)value);
        }

        // Gets shortening of the shutter release lag.
        public UInt16 PF26ShortenReleaseLag
        {
            get { return (UInt16)GetValue("PF26ShortenReleaseLag").ToStruct<long>(0L); }
        }
        internal void SetPF26ShortenReleaseLag(UInt16 value)
        {
            SetValue("PF26ShortenReleaseLag", (long)value);
        }

        // Gets reverse dial rotation.
        public UInt16 PF27ReverseDialRotation
        {
            get { return (UInt16)GetValue("PF27ReverseDialRotation").ToStruct<long>(0L); }
        }
        internal void SetPF27ReverseDialRotation(UInt16 value)
        {
            SetValue("PF27ReverseDialRotation", (long)value);
        }

        // Gets quick dial exposure compensation disabling.
        public UInt16 PF28NoQuickDialExpComp
        {
            get { return (UInt16)GetValue("PF28NoQuickDialExpComp").ToStruct<long>(0L); }
        }
        internal void SetPF28NoQuickDialExpComp(UInt16 value)
        {
            SetValue("PF28NoQuickDialExpComp", (long)value);
        }

        // Gets quick dial switch off.
        public UInt16 PF29QuickDialSwitchOff
        {
            get { return (UInt16)GetValue("PF29QuickDialSwitchOff").ToStruct<long>(0L); }
        }
        internal void SetPF29QuickDialSwitchOff(UInt16 value)
        {
            SetValue("PF29QuickDialSwitchOff", (long)value);
        }

        // Gets enlargement mode.
        public UInt16 PF30EnlargementMode
        {
            get { return (UInt16)GetValue("PF30EnlargementMode").ToStruct<long>(0L); }
        }
        internal void SetPF30EnlargementMode(UInt16 value)
        {
            SetValue("PF30EnlargementMode", (long)value);
        }

        // Gets original decision data.
        public UInt16 PF31OriginalDecisionData
        {
            get { return (UInt16)GetValue("PF31OriginalDecisionData").ToStruct<long>(0L); }
        }
        internal void SetPF31OriginalDecisionData(UInt16 value)
        {
            // The last pair keeps the same rule as the rest: setter and getter share one key
            // string and one long representation.
            SetValue("PF31OriginalDecisionData", (long)value);
        }
    }
}
