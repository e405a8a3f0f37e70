/*
 * Reads symbols bit by bit from chunks supplied by a ChunkSource, serving as the LZMA input stage
 * of the base class. ReadSymbol adds ehjy() to a bit counter and shifts whole bytes into bxjz
 * until the counter is at most 8, fetching a new chunk whenever the current one runs out. It then
 * extracts the symbol by shifting and masking.
 */
using System;

namespace ZenviNor.EldeTix.Net.Lz7z
{
    /// <summary>
    /// LZMA特化DictionaryDecoder
    /// カスケード解除方式
    /// </summary>
    internal sealed class SymbolDecoder : jww
    {
        /// <summary>
        /// フィールドを初期化
        /// </summary>
        /// <param name="inputStream">入力ストリーム</param>
        /// <param name="patternBits">処理パターンビット</param>
        public SymbolDecoder(ChunkSource inputStream, Int32 patternBits)
            : base(patternBits, CodeKind.Lzma)
        {
            // Starting at 8 marks the current byte as fully consumed, so the first ReadSymbol call
            // loads a fresh byte before it extracts anything.
            bxka = 8;
            if (inputStream == null)
            {
                throw new ArgumentNullException("inputStream");
            }
            bxjw = inputStream;
        }

        /// <summary>
        /// 有効なHistoryBufferアドレスが得られるアクセスカウント数
        /// </summary>
        /// <param name="bytesRead">ストリームから読み込んだ長さ</param>
        /// <returns>有効なHistoryBufferアドレスが得られるアクセスカウント数</returns>
        protected override int StepBack(int bytesRead)
        {
            return bytesRead - 1;
        }

        /// <summary>
        /// 入力ストリームから入力データを取得する
        /// </summary>
        /// <returns>入力データ</returns>
        protected override DecodeResult ReadSymbol()
        {
            bxka += ehjy();
            DecodeResult result = default(DecodeResult);
            result.acuy = true;
            while (bxka > 8)
            {
                if (bxkb < bxjy)
                {
                    bxjz = (bxjz << 8) | bxjx[bxkb++];
                    bxka -= 8;
                }
                else
                {
                    // The current chunk is exhausted, so a new one replaces the buffer and length,
                    // the index is reset, and the loop retries the byte load.
                    ChunkResult retInfo = bxjw.GetDataBuf_();
                    // A nonzero djdl stops reading: the result is marked failed and djdm is copied
                    // into acva.
                    if (retInfo.djdl != 0)
                    {
                        result.acuy = false;
                        result.acva = retInfo.djdm;
                        break;
                    }
                    bxjx = retInfo.djdj;
                    bxjy = retInfo.djdk;
                    bxkb = 0;
                }
            }

            result.acuz = (bxjz >> (8 - bxka)) & ehka();
            return result;
        }
    }
}
