/*
 * Holds game-wide tuning values (slow-mode speed, the slow time and speed after damage, gravity,
 * and item drop speeds) that are filled in by data-contract deserialization. Before any members
 * are read, the OnDeserializing callbacks on the outer class and on the nested ItemDrop class set
 * their own numeric properties to -99999. Any value missing from the input therefore keeps that
 * marker.
 */
using System.Runtime.Serialization;

namespace SharedProject1.game_parameter
{
    /// <summary>
    /// 汎用性のあるジュースやショット関連のstaticなパラメータクラス
    /// </summary>
    [DataContract]
    class GeneralParameter
    {
        private const float OutlierF = -99999;   //デフォルト値に設定するパラメータ受け付けの不正な値
        private const int OutlierI = -99999;   //デフォルト値に設定するパラメータ受け付けの不正な値

        /// <summary>
        /// スロー発動時のスビードステータス
        /// </summary>
        [DataMember]
        public float slowModeSpeed { get; private set; }
        /// <summary>
        /// ダメージを受けた後のスロー時間
        /// </summary>
        [DataMember]
        public int afterDamageSlowTime { get; private set; }
        /// <summary>
        /// ダメージを受けた後のスロースピード
        /// </summary>
        [DataMember]
        public float afterDamageSlowSpeed { get; private set; }
        /// <summary>
        /// エンテティィクラスの重力
        /// </summary>
        [DataMember]
        public float normalGravity { get; private set; }
        /// <summary>
        /// アイテムドロップ時の速度
        /// </summary>
        [DataContract]
        public class ItemDrop
        {
            [DataMember] public float initSpeedY { get; private set; }
            [DataMember] public float speedXMin { get; private set; }
            [DataMember] public float speedXMax { get; private set; }

            /// <summary>
            /// DataContractSerializer does not run constructors, so this callback, which runs
            /// before the members are read, is the only place these markers get set.
            /// </summary>
            [OnDeserializing]
            public void defaultDeserializing(StreamingContext sc)
            {
                initSpeedY = OutlierF;
                speedXMin = OutlierF;
                speedXMax = OutlierF;
            }
        }
        /// <summary>
        /// ItemDrop is deserialized as its own contract, so its markers come from its own callback,
        /// not from the outer one.
        /// </summary>
        [DataMember] public ItemDrop itemDrop { get; private set; }

        [OnDeserializing]
        public void defaultDeserializing(StreamingContext sc)
        {
            slowModeSpeed = OutlierF;
            afterDamageSlowTime = OutlierI;
            afterDamageSlowSpeed = OutlierF;
            normalGravity = OutlierF;
        }
    }
}
