internal sealed partial class Utf7Detector : ItemDescriptor {
    public override string GetName() {
        return "UTF-7";
    }

    /// <summary>
    /// Scans the input once, counts each character class, and maps the counts to a score through an
    /// ordered chain of cases. Each forbidden or optional character then costs 10 points, and the
    /// result is returned only if the final score is above zero.
    /// </summary>
    public override DetectionResult Resolve(CharsetDetector2 detector) {
        bool hasSignature = false;
        byte[] bytes = detector.GetInputBytes();
        // Input shorter than three bytes never counts as signed.
        if (detector.GetInputLength() >= 3) {
            if (bytes[0] == 43 && bytes[1] == 47 && bytes[2] == 118) {
                hasSignature = true;
            }
        }
        int validShifts = 0;
        int invalidShifts = 0;
        int forbiddenChars = 0;
        int otherChars = 0;
        int directChars = 0;
        int optionalChars = 0;
        int current;
        CharReader reader = new CharReader(detector);
        while ((current = reader.Read()) >= 0) {
            // Order matters: code 61 is also in the optional list and is counted as forbidden
            // because it is checked first. Code 39 is in both the direct and the optional lists
            // and is counted as direct.
            if (IsForbiddenDirect(current)) {
                forbiddenChars++;
            } else if (current == 43) {
                // IsValidShiftSequence reads on from the same reader, so the characters of a
                // shifted run, and its terminator, are not classified one by one.
                if (IsValidShiftSequence(reader)) {
                    validShifts++;
                } else {
                    invalidShifts++;
                }
            } else if (IsDirectChar(current)) {
                directChars++;
            } else if (IsOptionalDirectChar(current)) {
                optionalChars++;
            } else if (IsWhitespace(current)) {
                directChars++;
            } else {
                otherChars++;
            }
        }
        int validCount = validShifts + directChars;
        int invalidCount = otherChars + invalidShifts;
        // For example, 3 invalid out of 20 counted reads gives 15.
        int invalidPercent = (int)((float)invalidCount / (float)reader.GetCount() * 100f);
        int confidence = 0;
        // The first matching case wins. With no signature and no valid shifts the score stays 0;
        // empty input ends there and returns null. With no signature, 5 valid shifts, 10 direct
        // characters and nothing invalid, the score is 100.
        if (hasSignature && invalidCount == 0) {
            confidence = 100;
        } else if (hasSignature && validCount > invalidCount * 10) {
            confidence = 80;
        } else if (!hasSignature && validShifts == 0) {
            confidence = 0;
        } else if (validCount > 3 && validShifts > 3 && invalidCount == 0) {
            confidence = 100;
        } else if (invalidPercent > 30) {
            confidence = 10;
        } else if (directChars > 3 && validShifts > 3) {
            confidence = 80 - invalidPercent;
        }
        // For example, an 80 with two forbidden characters and one optional character ends at 50.
        confidence -= forbiddenChars * 10;
        confidence -= optionalChars * 10;
        if (confidence > 0) {
            return new DetectionResult(this, confidence);
        }
        return null;
    }

    /// <summary>
    /// Returns true at a terminator code or at end of input, and false at the first character
    /// outside the shifted set. The terminator is consumed.
    /// </summary>
    private static bool IsValidShiftSequence(CharReader reader) {
        int current;
        while ((current = reader.Read()) >= 0) {
            if (current == 45 || current == 10 || current == 13) {
                return true;
            }
            if (!IsShiftedChar(current)) {
                return false;
            }
        }
        return true;
    }

    private static bool IsForbiddenDirect(int a) {
        return a == 61 || a == 92 || a == 126;
    }

    private static bool IsDirectChar(int a) {
        return a >= 65 && a <= 90 || a >= 97 && a <= 122 || a >= 48 && a <= 57
            || a == 39 || a == 40 || a == 41 || a == 44 || a == 45 || a == 46 || a == 47 || a == 58 || a == 63;
    }

    private static bool IsOptionalDirectChar(int a) {
        return a == 33 || a == 34 || a == 35 || a == 36 || a == 37 || a == 38 || a == 42 || a == 59 || a == 60 || a == 61 || a == 62 || a == 64 || a == 91 || a == 93 || a == 94 || a == 95 || a == 39 || a == 123 || a == 124 || a == 125;
    }

    private static bool IsWhitespace(int a) {
        return a == 13 || a == 9 || a == 10 || a == 32;
    }

    private static bool IsShiftedChar(int a) {
        return a >= 65 && a <= 90 || a >= 97 && a <= 122 || a >= 48 && a <= 57
            || a == 43 || a == 47 || a == 92 || a == 126 || a >= 0 && a <= 8 || a == 11 || a == 12 || a == 127 || a >= 14 && a <= 31;
    }

    private sealed partial class CharReader {
        private readonly CharsetDetector2 detector;
        private int position;
        private int readCount;

        internal CharReader(CharsetDetector2 detector) {
            this.detector = detector;
        }
    }
}
