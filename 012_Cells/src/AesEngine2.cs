    /// <summary>
    /// Implements the AES block cipher on 16-byte blocks with 16-, 24- or 32-byte keys. Initialize
    /// expands the key once into a per-round schedule and fixes the direction. TransformBlock then
    /// loads a block into the four column words c0..c3, runs EncryptBlock or DecryptBlock over the
    /// schedule, and writes the words back. Round steps are merged per column: each output word
    /// takes one substituted byte from each of the four input words, which performs the row shift,
    /// and then MixColumn or InverseMixColumn is applied. For decryption the middle round keys are
    /// pre-transformed with InverseMixColumn, so decryption rounds have the same shape as
    /// encryption rounds.
    /// </summary>
    internal sealed class AesEngine2 : IStreamTransform
    {
        /// <summary>
        /// Shared by SubWord during key expansion and by EncryptBlock. It is always indexed with a
        /// single byte, so it must hold 256 entries.
        /// </summary>
        private static readonly byte[] sBox;
        /// <summary>
        /// DecryptBlock looks this table up exactly as EncryptBlock looks up sBox. Decryption
        /// undoes encryption only while each entry reverses the matching sBox lookup.
        /// </summary>
        private static readonly byte[] inverseSBox = new byte[256]
        {
            82, 9, 106, 213, 48, 54, 165, 56, 191, 64,
            163, 158, 129, 243, 215, 251, 124, 227, 57, 130,
            155, 47, 255, 135, 52, 142, 67, 68, 196, 222,
            233, 203, 84, 123, 148, 50, 166, 194, 35, 61,
            238, 76, 149, 11, 66, 250, 195, 78, 8, 46,
            161, 102, 40, 217, 36, 178, 118, 91, 162, 73,
            109, 139, 209, 37, 114, 248, 246, 100, 134, 104,
            152, 22, 212, 164, 92, 204, 93, 101, 182, 146,
            108, 112, 72, 80, 253, 237, 185, 218, 94, 21,
            70, 87, 167, 141, 157, 132, 144, 216, 171, 0,
            140, 188, 211, 10, 247, 228, 88, 5, 184, 179,
            69, 6, 208, 44, 30, 143, 202, 63, 15, 2,
            193, 175, 189, 3, 1, 19, 138, 107, 58, 145,
            17, 65, 79, 103, 220, 234, 151, 242, 207, 206,
            240, 180, 230, 115, 150, 172, 116, 34, 231, 173,
            53, 133, 226, 249, 55, 232, 28, 117, 223, 110,
            71, 241, 26, 113, 29, 41, 197, 137, 111, 183,
            98, 14, 170, 24, 190, 27, 252, 86, 62, 75,
            198, 210, 121, 32, 154, 219, 192, 254, 120, 205,
            90, 244, 31, 221, 168, 51, 136, 7, 199, 49,
            177, 18, 16, 89, 39, 128, 236, 95, 96, 81,
            127, 169, 25, 181, 74, 13, 45, 229, 122, 159,
            147, 201, 156, 239, 160, 224, 59, 77, 174, 42,
            245, 176, 200, 235, 187, 60, 131, 83, 153, 97,
            23, 43, 4, 126, 186, 119, 214, 38, 225, 105,
            20, 99, 85, 33, 12, 125
        };
        /// <summary>
        /// Used only by the 16-byte key schedule; the 24- and 32-byte schedules build their
        /// constants by shifting. Each entry is the previous one multiplied by x in the AES field,
        /// so 128 is followed by 27, the same reduction MultiplyByX applies.
        /// </summary>
        private static readonly byte[] roundConstants = new byte[10] { 1, 2, 4, 8, 16, 32, 64, 128, 27, 54 };
        /// <summary>
        /// Set by GenerateWorkingKey to the key word count plus 6, giving 10, 12 or 14.
        /// EncryptBlock and DecryptBlock take their loop bounds from it, so it must match the row
        /// count of workingKey.
        /// </summary>
        private int rounds;
        /// <summary>
        /// Holds rounds + 1 rows of four words. Row 0 is added first when encrypting and last when
        /// decrypting. It stays null until Initialize succeeds, which TransformBlock checks.
        /// </summary>
        private uint[][] workingKey;
        /// <summary>
        /// The block being transformed, as four column words: c0 from the first four bytes and c3
        /// from the last four. UnpackBlock fills them, the round functions overwrite them with the
        /// result, and PackBlock writes them out.
        /// </summary>
        private uint c0;
        private uint c1;
        private uint c2;
        private uint c3;
        /// <summary>
        /// Chooses between EncryptBlock and DecryptBlock. It must agree with the direction the
        /// schedule was built for, because decryption schedules are altered.
        /// </summary>
        private bool forEncryption;

        /// <summary>
        /// A C# uint shift count is masked to five bits, so even a shift of 0 returns the value
        /// unchanged. Example with shift 8: 0x44332211 becomes 0x11443322.
        /// </summary>
        private static uint RotateRight(uint value, int shift)
        {
            return (value >> shift) | (value << (32 - shift));
        }

        /// <summary>
        /// Doubles each of the four bytes in the AES field at once. The 0x7F7F7F7F mask stops each
        /// byte's top bit from spilling into the next byte, and every byte whose top bit was set
        /// gets 27 XORed in. Per byte, 0x80 gives 0x00 ^ 27 = 0x1B, and 0x57 gives 0xAE.
        /// </summary>
        private static uint MultiplyByX(uint value)
        {
            return ((value & 0x7F7F7F7F) << 1) ^ (((value & 0x80808080u) >> 7) * 27);
        }

        /// <summary>
        /// Multiplies each byte by x twice at once. The low six bits shift up by two. The top two
        /// bits, folded with high ^= high &gt;&gt; 1, are shifted down to XOR in the matching
        /// multiples of 27. For byte 0x80: low is 0 and high becomes 0xC0, giving 0x30 ^ 0x06 =
        /// 0x36. That equals doubling 0x80 to 0x1B and then 0x1B to 0x36.
        /// </summary>
        private static uint MultiplyByX2(uint value)
        {
            uint low = (value & 0x3F3F3F3F) << 2;
            uint high = value & 0xC0C0C0C0u;
            high ^= high >> 1;
            return low ^ (high >> 2) ^ (high >> 5);
        }

        /// <summary>
        /// Mixes one column word whose byte 0 is the low byte. For bytes a0..a3, output byte i is
        /// 2·ai ^ 3·a(i+1) ^ a(i+2) ^ a(i+3), with indices taken mod 4. Here mixed holds ai ^
        /// a(i+1), rotating it by 16 supplies a(i+2) ^ a(i+3), rotated supplies a(i+1), and
        /// MultiplyByX(mixed) supplies 2·ai ^ 2·a(i+1).
        /// </summary>
        private static uint MixColumn(uint value)
        {
            uint rotated = RotateRight(value, 8);
            uint mixed = value ^ rotated;
            return RotateRight(mixed, 16) ^ rotated ^ MultiplyByX(mixed);
        }

        /// <summary>
        /// Reverses MixColumn for one column word using only MultiplyByX, MultiplyByX2 and
        /// rotations, so InverseMixColumn(MixColumn(w)) equals w. DecryptBlock uses it in every
        /// round but the last. GenerateWorkingKey also applies it to the middle round keys of a
        /// decryption schedule.
        /// </summary>
        private static uint InverseMixColumn(uint value)
        {
            uint result = value;
            uint temp = result ^ RotateRight(result, 8);
            result ^= MultiplyByX(temp);
            temp ^= MultiplyByX2(result);
            result ^= temp ^ RotateRight(temp, 16);
            return result;
        }

        /// <summary>
        /// Substitutes each of the four bytes through sBox in its own position, without rotating.
        /// The key schedule rotates separately with RotateRight(…, 8) where it needs to.
        /// </summary>
        private static uint SubWord(uint value)
        {
            return (uint)(sBox[value & 0xFF] | (sBox[(value >> 8) & 0xFF] << 8) | (sBox[(value >> 16) & 0xFF] << 16) | (sBox[(value >> 24) & 0xFF] << 24));
        }

        /// <summary>
        /// Expands the key into rounds + 1 rows of four words and, as a side effect, sets the
        /// rounds field that the block functions loop on. Each key size has its own unrolled
        /// expansion. This is because the key's word count (4, 6 or 8) sets the stride at which
        /// SubWord and a round constant are mixed in, while rows are always four words wide.
        /// </summary>
        private uint[][] GenerateWorkingKey(byte[] key, bool forEncryption)
        {
            int keyLength = key.Length;
            // Accepts only lengths 16, 24 and 32. The range check rejects lengths outside 16..32,
            // and the multiple-of-8 check rejects values such as 20 or 28. The check runs before
            // rounds is assigned, so a rejected key leaves the engine's earlier state intact.
            if (keyLength < 16 || keyLength > 32 || (keyLength & 7) != 0)
            {
                throw new System.ArgumentException(StringPool.Lookup(-188387309));
            }

            int keyWords = keyLength >> 2;
            // Example: a 24-byte key gives keyWords 6, rounds 12 and a schedule of 13 rows.
            rounds = keyWords + 6;
            uint[][] schedule = new uint[rounds + 1][];
            for (int i = 0; i <= rounds; i++)
            {
                schedule[i] = new uint[4];
            }

            switch (keyWords)
            {
                case 4:
                {
                    uint t0 = goe.bgrc(key, 0);
                    schedule[0][0] = t0;
                    uint t1 = goe.bgrc(key, 4);
                    schedule[0][1] = t1;
                    uint t2 = goe.bgrc(key, 8);
                    schedule[0][2] = t2;
                    uint t3 = goe.bgrc(key, 12);
                    schedule[0][3] = t3;
                    // Each row comes from the previous row. Only its first word takes SubWord of
                    // the rotated last word plus the next round constant; each later word XORs in
                    // the word just computed.
                    for (int i = 1; i <= 10; i++)
                    {
                        uint u = SubWord(RotateRight(t3, 8)) ^ roundConstants[i - 1];
                        t0 ^= u;
                        schedule[i][0] = t0;
                        t1 ^= t0;
                        schedule[i][1] = t1;
                        t2 ^= t1;
                        schedule[i][2] = t2;
                        t3 ^= t2;
                        schedule[i][3] = t3;
                    }

                    break;
                }
                case 6:
                {
                    uint t0 = goe.bgrc(key, 0);
                    schedule[0][0] = t0;
                    uint t1 = goe.bgrc(key, 4);
                    schedule[0][1] = t1;
                    uint t2 = goe.bgrc(key, 8);
                    schedule[0][2] = t2;
                    uint t3 = goe.bgrc(key, 12);
                    schedule[0][3] = t3;
                    uint t4 = goe.bgrc(key, 16);
                    // A 24-byte key fills row 0 and half of row 1, so from here on the six-word
                    // groups straddle row boundaries.
                    schedule[1][0] = t4;
                    uint t5 = goe.bgrc(key, 20);
                    schedule[1][1] = t5;
                    // The round constant is built by plain left shifts here. A 24-byte key uses
                    // eight constants, 1 through 128, so no field reduction is ever needed.
                    uint rcon = 1u;
                    uint u = SubWord(RotateRight(t5, 8)) ^ rcon;
                    rcon <<= 1;
                    t0 ^= u;
                    schedule[1][2] = t0;
                    t1 ^= t0;
                    schedule[1][3] = t1;
                    t2 ^= t1;
                    schedule[2][0] = t2;
                    t3 ^= t2;
                    schedule[2][1] = t3;
                    t4 ^= t3;
                    schedule[2][2] = t4;
                    t5 ^= t4;
                    schedule[2][3] = t5;
                    // Each pass derives two six-word groups, which exactly fill three rows (i,
                    // i+1, i+2). With i = 3, 6 and 9 the passes end at row 11.
                    for (int i = 3; i < 12; i += 3)
                    {
                        u = SubWord(RotateRight(t5, 8)) ^ rcon;
                        rcon <<= 1;
                        t0 ^= u;
                        schedule[i][0] = t0;
                        t1 ^= t0;
                        schedule[i][1] = t1;
                        t2 ^= t1;
                        schedule[i][2] = t2;
                        t3 ^= t2;
                        schedule[i][3] = t3;
                        t4 ^= t3;
                        schedule[i + 1][0] = t4;
                        t5 ^= t4;
                        schedule[i + 1][1] = t5;
                        u = SubWord(RotateRight(t5, 8)) ^ rcon;
                        rcon <<= 1;
                        t0 ^= u;
                        schedule[i + 1][2] = t0;
                        t1 ^= t0;
                        schedule[i + 1][3] = t1;
                        t2 ^= t1;
                        schedule[i + 2][0] = t2;
                        t3 ^= t2;
                        schedule[i + 2][1] = t3;
                        t4 ^= t3;
                        schedule[i + 2][2] = t4;
                        t5 ^= t4;
                        schedule[i + 2][3] = t5;
                    }

                    // Row 12 needs only four more words, so this last group stops after t3.
                    u = SubWord(RotateRight(t5, 8)) ^ rcon;
                    t0 ^= u;
                    schedule[12][0] = t0;
                    t1 ^= t0;
                    schedule[12][1] = t1;
                    t2 ^= t1;
                    schedule[12][2] = t2;
                    t3 ^= t2;
                    schedule[12][3] = t3;
                    break;
                }
                case 8:
                {
                    uint t0 = goe.bgrc(key, 0);
                    schedule[0][0] = t0;
                    uint t1 = goe.bgrc(key, 4);
                    schedule[0][1] = t1;
                    uint t2 = goe.bgrc(key, 8);
                    schedule[0][2] = t2;
                    uint t3 = goe.bgrc(key, 12);
                    schedule[0][3] = t3;
                    uint t4 = goe.bgrc(key, 16);
                    schedule[1][0] = t4;
                    uint t5 = goe.bgrc(key, 20);
                    schedule[1][1] = t5;
                    uint t6 = goe.bgrc(key, 24);
                    schedule[1][2] = t6;
                    uint t7 = goe.bgrc(key, 28);
                    schedule[1][3] = t7;
                    // A 32-byte key uses seven constants, 1 through 64, so plain shifts never need
                    // reduction.
                    uint rcon = 1u;
                    uint u;
                    // Each pass fills two rows from one eight-word group, for i = 2, 4, …, 12. The
                    // second half of a group starts with SubWord(t3) alone, with no rotation and
                    // no round constant.
                    for (int i = 2; i < 14; i += 2)
                    {
                        u = SubWord(RotateRight(t7, 8)) ^ rcon;
                        rcon <<= 1;
                        t0 ^= u;
                        schedule[i][0] = t0;
                        t1 ^= t0;
                        schedule[i][1] = t1;
                        t2 ^= t1;
                        schedule[i][2] = t2;
                        t3 ^= t2;
                        schedule[i][3] = t3;
                        u = SubWord(t3);
                        t4 ^= u;
                        schedule[i + 1][0] = t4;
                        t5 ^= t4;
                        schedule[i + 1][1] = t5;
                        t6 ^= t5;
                        schedule[i + 1][2] = t6;
                        t7 ^= t6;
                        schedule[i + 1][3] = t7;
                    }

                    // Row 14 takes only the first half of a group.
                    u = SubWord(RotateRight(t7, 8)) ^ rcon;
                    t0 ^= u;
                    schedule[14][0] = t0;
                    t1 ^= t0;
                    schedule[14][1] = t1;
                    t2 ^= t1;
                    schedule[14][2] = t2;
                    t3 ^= t2;
                    schedule[14][3] = t3;
                    break;
                }
                default:
                    throw new System.InvalidOperationException(StringPool.Lookup(-188387080));
            }

            // For decryption, rows 1 to rounds − 1 go through InverseMixColumn, so DecryptBlock
            // can XOR them in after its own InverseMixColumn. Rows 0 and rounds never meet a
            // column mix and stay as they are.
            if (!forEncryption)
            {
                for (int j = 1; j < rounds; j++)
                {
                    uint[] words = schedule[j];
                    for (int k = 0; k < 4; k++)
                    {
                        words[k] = InverseMixColumn(words[k]);
                    }
                }
            }

            return schedule;
        }

        /// <summary>
        /// Accepts only a KeyBytes parameter; anything else takes the exception path with its type
        /// name appended. The schedule is built before the direction is stored, so a length
        /// rejection from GenerateWorkingKey leaves both the old schedule and the old direction in
        /// place.
        /// </summary>
        public void Initialize(bool forEncryption, CipherParameters parameters)
        {
            KeyBytes key = parameters as KeyBytes;
            if (key == null)
            {
                throw new System.ArgumentException(StringPool.Lookup(-188387108) + StreamUtil.GetTypeName((object)parameters));
            }

            workingKey = GenerateWorkingKey(key.GetKey(), forEncryption);
            this.forEncryption = forEncryption;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string GetText()
        {
            return StringPool.Lookup(-188292032);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsDone()
        {
            return false;
        }

        /// <summary>
        /// Returns the constant 16, the same block length that TransformBlock consumes and returns.
        /// </summary>
        public int GetPosition()
        {
            return 16;
        }

        /// <summary>
        /// Processes exactly one 16-byte block and returns 16. The whole block is read into c0..c3
        /// before any output is written, so input and output may be the same array at the same
        /// offset.
        /// </summary>
        public int TransformBlock(byte[] input, int inOff, byte[] output, int outOff)
        {
            // Initialize must run first, since it is the only code here that sets workingKey.
            if (workingKey == null)
            {
                throw new System.InvalidOperationException(StringPool.Lookup(-188387198));
            }

            ArgumentGuard.CheckInputLength(input, inOff, 16, StringPool.Lookup(-188386451));
            ArgumentGuard.CheckOutputLength(output, outOff, 16, StringPool.Lookup(-188389629));
            UnpackBlock(input, inOff);
            if (forEncryption)
            {
                EncryptBlock(workingKey);
            }
            else
            {
                DecryptBlock(workingKey);
            }

            PackBlock(output, outOff);
            return 16;
        }

        /// <summary>
        /// The only state kept between blocks is the key schedule and the direction. c0..c3 are
        /// overwritten on every call, so nothing needs clearing.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// Reads four words at offsets 0, 4, 8 and 12 with goe.bgrc. That is the same reader that
        /// loads the key words, so block and key share one byte order.
        /// </summary>
        private void UnpackBlock(byte[] bytes, int offset)
        {
            c0 = goe.bgrc(bytes, offset);
            c1 = goe.bgrc(bytes, offset + 4);
            c2 = goe.bgrc(bytes, offset + 8);
            c3 = goe.bgrc(bytes, offset + 12);
        }

        /// <summary>
        /// Writes c0..c3 back with goe.bgrb at the same offsets UnpackBlock read from.
        /// </summary>
        private void PackBlock(byte[] bytes, int offset)
        {
            goe.bgrb(c0, bytes, offset);
            goe.bgrb(c1, bytes, offset + 4);
            goe.bgrb(c2, bytes, offset + 8);
            goe.bgrb(c3, bytes, offset + 12);
        }

        /// <summary>
        /// Adds round key 0, then runs rounds two at a time, alternating the state between r0..r3
        /// and t0..t2 plus r3. It ends with one more full round and a final round without
        /// MixColumn. With rounds = 10 the loop runs for round 1, 3, 5 and 7, using keys 1–8; key 9
        /// serves the full round after the loop and key 10 the final one. This depends on rounds
        /// being even, which 10, 12 and 14 are.
        /// </summary>
        private void EncryptBlock(uint[][] keys)
        {
            uint[] roundKey = keys[0];
            uint r0 = c0 ^ roundKey[0];
            uint r1 = c1 ^ roundKey[1];
            uint r2 = c2 ^ roundKey[2];
            uint r3 = c3 ^ roundKey[3];
            uint t0;
            uint t1;
            uint t2;
            int round = 1;
            while (round < rounds - 1)
            {
                roundKey = keys[round++];
                // Each output column takes byte 0 of one word and bytes 1, 2 and 3 of the
                // following words. This diagonal pick performs the row shift before MixColumn and
                // the round key. r3 is reused in place of a t3 and must be assigned last, since
                // the three lines before it still read its old value.
                t0 = MixColumn(sBox[r0 & 0xFFu] ^ ((uint)sBox[(r1 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(r2 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(r3 >> 24) & 0xFFu] << 24)) ^ roundKey[0];
                t1 = MixColumn(sBox[r1 & 0xFFu] ^ ((uint)sBox[(r2 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(r3 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(r0 >> 24) & 0xFFu] << 24)) ^ roundKey[1];
                t2 = MixColumn(sBox[r2 & 0xFFu] ^ ((uint)sBox[(r3 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(r0 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(r1 >> 24) & 0xFFu] << 24)) ^ roundKey[2];
                r3 = MixColumn(sBox[r3 & 0xFFu] ^ ((uint)sBox[(r0 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(r1 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(r2 >> 24) & 0xFFu] << 24)) ^ roundKey[3];
                roundKey = keys[round++];
                // The second round of the pair reads the t words and the new r3 and writes back
                // into r0..r3, again overwriting r3 last.
                r0 = MixColumn(sBox[t0 & 0xFFu] ^ ((uint)sBox[(t1 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(t2 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(r3 >> 24) & 0xFFu] << 24)) ^ roundKey[0];
                r1 = MixColumn(sBox[t1 & 0xFFu] ^ ((uint)sBox[(t2 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(r3 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(t0 >> 24) & 0xFFu] << 24)) ^ roundKey[1];
                r2 = MixColumn(sBox[t2 & 0xFFu] ^ ((uint)sBox[(r3 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(t0 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(t1 >> 24) & 0xFFu] << 24)) ^ roundKey[2];
                r3 = MixColumn(sBox[r3 & 0xFFu] ^ ((uint)sBox[(t0 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(t1 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(t2 >> 24) & 0xFFu] << 24)) ^ roundKey[3];
            }

            roundKey = keys[round++];
            t0 = MixColumn(sBox[r0 & 0xFFu] ^ ((uint)sBox[(r1 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(r2 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(r3 >> 24) & 0xFFu] << 24)) ^ roundKey[0];
            t1 = MixColumn(sBox[r1 & 0xFFu] ^ ((uint)sBox[(r2 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(r3 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(r0 >> 24) & 0xFFu] << 24)) ^ roundKey[1];
            t2 = MixColumn(sBox[r2 & 0xFFu] ^ ((uint)sBox[(r3 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(r0 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(r1 >> 24) & 0xFFu] << 24)) ^ roundKey[2];
            r3 = MixColumn(sBox[r3 & 0xFFu] ^ ((uint)sBox[(r0 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(r1 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(r2 >> 24) & 0xFFu] << 24)) ^ roundKey[3];
            // The final round substitutes and shifts but skips MixColumn, writing straight into
            // c0..c3 for PackBlock.
            roundKey = keys[round];
            c0 = sBox[t0 & 0xFFu] ^ ((uint)sBox[(t1 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(t2 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(r3 >> 24) & 0xFFu] << 24) ^ roundKey[0];
            c1 = sBox[t1 & 0xFFu] ^ ((uint)sBox[(t2 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(r3 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(t0 >> 24) & 0xFFu] << 24) ^ roundKey[1];
            c2 = sBox[t2 & 0xFFu] ^ ((uint)sBox[(r3 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(t0 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(t1 >> 24) & 0xFFu] << 24) ^ roundKey[2];
            c3 = sBox[r3 & 0xFFu] ^ ((uint)sBox[(t0 >> 8) & 0xFFu] << 8) ^ ((uint)sBox[(t1 >> 16) & 0xFFu] << 16) ^ ((uint)sBox[(t2 >> 24) & 0xFFu] << 24) ^ roundKey[3];
        }

        /// <summary>
        /// Runs the schedule backwards: key rounds first, then pairs of rounds down to key 2, then
        /// key 1 with InverseMixColumn and key 0 without it. With rounds = 10 the loop covers round
        /// 9, 7, 5 and 3, which uses keys 9 down to 2. InverseMixColumn comes before each round key
        /// is XORed in. That matches the keys only because GenerateWorkingKey transformed rows
        /// 1..rounds − 1 when it built the schedule for decryption.
        /// </summary>
        private void DecryptBlock(uint[][] keys)
        {
            uint[] roundKey = keys[rounds];
            uint r0 = c0 ^ roundKey[0];
            uint r1 = c1 ^ roundKey[1];
            uint r2 = c2 ^ roundKey[2];
            uint r3 = c3 ^ roundKey[3];
            uint t0;
            uint t1;
            uint t2;
            int round = rounds - 1;
            while (round > 1)
            {
                roundKey = keys[round--];
                // The byte pick runs the other way round the words, taking byte 1 from the
                // previous word and byte 3 from the next, which reverses the encryption row shift.
                // r3 is again written last.
                t0 = InverseMixColumn(inverseSBox[r0 & 0xFFu] ^ ((uint)inverseSBox[(r3 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(r2 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(r1 >> 24) & 0xFFu] << 24)) ^ roundKey[0];
                t1 = InverseMixColumn(inverseSBox[r1 & 0xFFu] ^ ((uint)inverseSBox[(r0 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(r3 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(r2 >> 24) & 0xFFu] << 24)) ^ roundKey[1];
                t2 = InverseMixColumn(inverseSBox[r2 & 0xFFu] ^ ((uint)inverseSBox[(r1 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(r0 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(r3 >> 24) & 0xFFu] << 24)) ^ roundKey[2];
                r3 = InverseMixColumn(inverseSBox[r3 & 0xFFu] ^ ((uint)inverseSBox[(r2 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(r1 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(r0 >> 24) & 0xFFu] << 24)) ^ roundKey[3];
                roundKey = keys[round--];
                r0 = InverseMixColumn(inverseSBox[t0 & 0xFFu] ^ ((uint)inverseSBox[(r3 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(t2 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(t1 >> 24) & 0xFFu] << 24)) ^ roundKey[0];
                r1 = InverseMixColumn(inverseSBox[t1 & 0xFFu] ^ ((uint)inverseSBox[(t0 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(r3 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(t2 >> 24) & 0xFFu] << 24)) ^ roundKey[1];
                r2 = InverseMixColumn(inverseSBox[t2 & 0xFFu] ^ ((uint)inverseSBox[(t1 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(t0 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(r3 >> 24) & 0xFFu] << 24)) ^ roundKey[2];
                r3 = InverseMixColumn(inverseSBox[r3 & 0xFFu] ^ ((uint)inverseSBox[(t2 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(t1 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(t0 >> 24) & 0xFFu] << 24)) ^ roundKey[3];
            }

            roundKey = keys[1];
            t0 = InverseMixColumn(inverseSBox[r0 & 0xFFu] ^ ((uint)inverseSBox[(r3 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(r2 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(r1 >> 24) & 0xFFu] << 24)) ^ roundKey[0];
            t1 = InverseMixColumn(inverseSBox[r1 & 0xFFu] ^ ((uint)inverseSBox[(r0 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(r3 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(r2 >> 24) & 0xFFu] << 24)) ^ roundKey[1];
            t2 = InverseMixColumn(inverseSBox[r2 & 0xFFu] ^ ((uint)inverseSBox[(r1 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(r0 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(r3 >> 24) & 0xFFu] << 24)) ^ roundKey[2];
            r3 = InverseMixColumn(inverseSBox[r3 & 0xFFu] ^ ((uint)inverseSBox[(r2 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(r1 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(r0 >> 24) & 0xFFu] << 24)) ^ roundKey[3];
            // Key 0 was never transformed, which matches this final step having no
            // InverseMixColumn.
            roundKey = keys[0];
            c0 = inverseSBox[t0 & 0xFFu] ^ ((uint)inverseSBox[(r3 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(t2 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(t1 >> 24) & 0xFFu] << 24) ^ roundKey[0];
            c1 = inverseSBox[t1 & 0xFFu] ^ ((uint)inverseSBox[(t0 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(r3 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(t2 >> 24) & 0xFFu] << 24) ^ roundKey[1];
            c2 = inverseSBox[t2 & 0xFFu] ^ ((uint)inverseSBox[(t1 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(t0 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(r3 >> 24) & 0xFFu] << 24) ^ roundKey[2];
            c3 = inverseSBox[r3 & 0xFFu] ^ ((uint)inverseSBox[(t2 >> 8) & 0xFFu] << 8) ^ ((uint)inverseSBox[(t1 >> 16) & 0xFFu] << 16) ^ ((uint)inverseSBox[(t0 >> 24) & 0xFFu] << 24) ^ roundKey[3];
        }
    }
