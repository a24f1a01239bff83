/*
 * Data-contract types for the loop-info JSON. AllJsonLoopInfo holds one JsonLoopInfo per looping
 * track, and each holds start and end as strings.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace SharedProject1.sound.bgm
{
    [DataContract]
    class AllJsonLoopInfo
    {
        [DataMember]
        public JsonLoopInfo title { get; private set; }
        [DataMember]
        public JsonLoopInfo stageSelect { get; private set; }
        [DataMember]
        public JsonLoopInfo tutorialStage { get; private set; }
        [DataMember]
        public JsonLoopInfo stage1 { get; private set; }
        [DataMember]
        public JsonLoopInfo stage2 { get; private set; }
        [DataMember]
        public JsonLoopInfo boss { get; private set; }
    }

    [DataContract]
    class JsonLoopInfo
    {
        [DataMember]
        public string start { get; private set; }
        [DataMember]
        public string end { get; private set; }

        public LoopInfo ToLoopInfo()
        {
            // TimeSpan.Parse reads text like "00:01:05.500" as 1 minute 5.5 seconds. It throws for
            // a malformed string or a missing key that left the property null.
            return new LoopInfo(TimeSpan.Parse(start), TimeSpan.Parse(end));
        }
    }
}
