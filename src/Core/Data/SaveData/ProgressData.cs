/*
 * Saved progress: a heart count stored as protobuf field 1.
 */
using ProtoBuf;
using System;

namespace Assets.Source.Core.Data.SaveData
{
    [Serializable]
    [ProtoContract]
    public class ProgressData : BaseSaveData
    {
        [ProtoMember(1)]
        public int Hearts;
    }
}
