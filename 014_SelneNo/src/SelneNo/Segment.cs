/*
 * Plain holder for eleven uint values, a BufferedList<int> context and ushort flags, each behind a
 * get/set pair with no checks. Fields start at their defaults: zero for the numbers and null for
 * the context. Disposing the segment disposes whatever context it holds at that moment, so a list
 * passed to SetContext ends its life with the segment.
 */
using System;

namespace SelneNo
{
    internal sealed class Segment : IDisposable
    {
        public uint GetFirstValue() { return this.firstValue; }

        public void SetFirstValue(uint value) { this.firstValue = value; }

        public uint GetSecondValue() { return this.secondValue; }

        public void SetSecondValue(uint value) { this.secondValue = value; }

        public uint GetThirdValue() { return this.thirdValue; }

        public void SetThirdValue(uint value) { this.thirdValue = value; }

        public uint GetFourthValue() { return this.fourthValue; }

        public void SetFourthValue(uint value) { this.fourthValue = value; }

        public uint GetFifthValue() { return this.fifthValue; }

        public void SetFifthValue(uint value) { this.fifthValue = value; }

        public uint GetSixthValue() { return this.sixthValue; }

        public void SetSixthValue(uint value) { this.sixthValue = value; }

        public uint GetSeventhValue() { return this.seventhValue; }

        public void SetSeventhValue(uint value) { this.seventhValue = value; }

        public uint GetEighthValue() { return this.eighthValue; }

        public void SetEighthValue(uint value) { this.eighthValue = value; }

        public uint GetNinthValue() { return this.ninthValue; }

        public void SetNinthValue(uint value) { this.ninthValue = value; }

        public uint GetTenthValue() { return this.tenthValue; }

        public void SetTenthValue(uint value) { this.tenthValue = value; }

        public uint GetEleventhValue() { return this.eleventhValue; }

        public void SetEleventhValue(uint value) { this.eleventhValue = value; }

        public BufferedList<int> GetContext() { return this.context; }

        /// <summary>
        /// Replacing the context does not dispose the old list; only the list held at Dispose time
        /// is disposed.
        /// </summary>
        public void SetContext(BufferedList<int> value) { this.context = value; }

        public ushort GetFlags() { return this.flags; }

        public void SetFlags(ushort value) { this.flags = value; }

        private uint firstValue;

        private uint secondValue;

        private uint thirdValue;

        private uint fourthValue;

        private uint fifthValue;

        private uint sixthValue;

        private uint seventhValue;

        private uint eighthValue;

        private uint ninthValue;

        private uint tenthValue;

        private uint eleventhValue;

        private BufferedList<int> context;

        private ushort flags;

        public void Dispose()
        {
            // A null context is skipped, and the field is not cleared, so a second Dispose call
            // disposes the same list again.
            this.GetContext()?.Dispose();
        }
    }
}
