/*
 * Records one signing action: an id, its date and process type, the counts of succeeded and failed
 * signatures, and a string list of signatures, each serialized by Newtonsoft.Json under a
 * two-letter key.
 */
using System;
using Newtonsoft.Json;

namespace GalnoRas.Signature.Domain.Signatures.MetaInfo
{
    internal class ActionMetaInfo
    {
        #region Properties

        [JsonProperty("ID")] public int Id { get; set; }

        [JsonProperty("DT")] public DateTime Date { get; set; }

        [JsonProperty("AT")] public ProcessType Type { get; set; }

        [JsonProperty("SC")] public int Succeeded { get; set; }

        [JsonProperty("FD")] public int Failed { get; set; }

        [JsonProperty("SL")] public string[] Signatures { get; set; }

        #endregion
    }
}
