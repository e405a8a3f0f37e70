using System;
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects
{
    /// <summary>
    /// Stores collection of objects together with the version
    /// </summary>
    [JsonObjectAttribute(MemberSerialization.OptIn)]
    public class CdrVersion : CdrObjectContainer
    {
        /// <summary>
        /// Because the class opts in, only members marked with JsonProperty, like this one, are
        /// serialized.
        /// </summary>
        [JsonProperty]
        public int Version { get; set; }
    }
}
