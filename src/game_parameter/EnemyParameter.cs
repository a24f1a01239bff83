/*
 * Holds the enemy tuning values read from data, with one nested settings object per enemy kind.
 * Each class is marked DataContract, so the serializer fills its DataMember properties through
 * their private setters, and other code can only read them. Each nested settings class has an
 * OnDeserializing hook that runs before its members are read and writes a sentinel into each
 * number it owns. A value the data leaves out therefore stays at -99999 instead of looking like a
 * real zero. The outer class has no hook; its members are only nested objects, which set their own
 * sentinels.
 */
using SharedProject1.util;
using System.Runtime.Serialization;

namespace SharedProject1.game_parameter
{
    [DataContract]
    class EnemyParameter
    {
        /// <summary>
        /// Sentinel for float members that the data does not supply. Nested classes can use it
        /// because a private member of the enclosing class is visible to its nested types. A
        /// configured value of exactly -99999 cannot be told apart from a missing one.
        /// </summary>
        private const float OutlierF = -99999;
        /// <summary>
        /// The same sentinel for int members such as the time counts, so int properties take it
        /// without a cast.
        /// </summary>
        private const int OutlierI = -99999;

        /// <summary>
        /// The floor and rail chainsaws share one settings type and differ only in the values read
        /// for each.
        /// </summary>
        [DataMember]
        public ChainSawParameter chainSawFloor { get; private set; }

        [DataMember]
        public ChainSawParameter chainSawRail { get; private set; }

        [DataMember]
        public NeedleParameter needleStrong { get; private set; }//不自然で酷い

        /// <summary>
        /// Shares NeedleParameter with needleStrong, so both needles carry only an atk value.
        /// </summary>
        [DataMember]
        public NeedleParameter needleWeak { get; private set; }

        [DataMember]
        public ArcherParameter archer { get; private set; }

        [DataMember]
        public SwordsmanParameter swordsman { get; private set; }

        [DataMember]
        public LancerParameter lancer { get; private set; }

        [DataMember]
        public CannonParameter cannon { get; private set; }

        [DataContract]
        public class ChainSawParameter
        {
            [DataMember]
            public float atk { get; private set; }
            [DataMember]
            public float speed { get; private set; }

            /// <summary>
            /// Runs before the members are read, so an atk or speed that is absent from the data
            /// stays at OutlierF.
            /// </summary>
            [OnDeserializing]
            public void defaultDeserializing(StreamingContext sc)
            {
                atk                  = OutlierF;
                speed                = OutlierF;
            }
        }

        [DataContract]
        public class NeedleParameter
        {
            [DataMember]
            public float atk { get; private set; }

            /// <summary>
            /// Marks atk as missing until the data supplies it.
            /// </summary>
            [OnDeserializing]
            public void defaultDeserializing(StreamingContext sc)
            {
                atk                  = OutlierF;
            }
        }

        [DataContract]
        public class ArcherParameter
        {
            [DataMember]
            public float maxHp { get; private set; }
            [DataMember]
            public float atk { get; private set; }
            /// <summary>
            /// walkingTime, aimingTime and afterShotTime are whole-number counts, so the hook gives
            /// them OutlierI rather than OutlierF.
            /// </summary>
            [DataMember]
            public int walkingTime { get; private set; }
            [DataMember]
            public int aimingTime { get; private set; }
            [DataMember]
            public int afterShotTime { get; private set; }
            [DataMember]
            public float aimingRangeX { get; private set; }
            /// <summary>
            /// 矢の最大水平速度
            /// </summary>
            [DataMember]
            public float maxArrowVX { get; private set; }
            /// <summary>
            /// 矢の最大垂直速度
            /// </summary>
            [DataMember]
            public float maxArrowVY { get; private set; }

            /// <summary>
            /// Resets all eight archer numbers before reading. Floats get OutlierF and the three
            /// time counts get OutlierI.
            /// </summary>
            [OnDeserializing]
            public void defaultDeserializing(StreamingContext sc)
            {
                maxHp                = OutlierF;
                atk                  = OutlierF;
                walkingTime          = OutlierI;
                aimingTime           = OutlierI;
                afterShotTime        = OutlierI;
                aimingRangeX         = OutlierF;
                maxArrowVX           = OutlierF;
                maxArrowVY           = OutlierF;
            }
        }

        /// <summary>
        /// Swordsman settings. Many values come in base and Bias pairs: each swordsman varies
        /// around the base by a random share of the Bias.
        /// </summary>
        [DataContract]
        public class SwordsmanParameter
        {
            //生き死にのパラメータ
            [DataMember]
            public float maxHp { get; private set; }

            //攻撃力のパラメータ
            [DataMember]
            public float atk { get; private set; }

            //マップと交叉するかを確認する当たり判定
            [DataMember]
            public Region hitRegion { get; private set; }

            //移動速度のパラメータ
            [DataMember]
            public float maxSpeedX { get; private set; }
            /// <summary>
            /// Sets the random spread applied around maxSpeedX. The same base and Bias pattern
            /// repeats for accelerationX, keepingXDistance and keepingDistanceTime.
            /// </summary>
            [DataMember]
            public float maxSpeedXBias { get; private set; }
            [DataMember]
            public float accelerationX { get; private set; }
            [DataMember]
            public float accelerationXBias { get; private set; }
            [DataMember]
            public float noReactionSpeedXRatio { get; private set; }//maxSpeedXに対する掛け率
            [DataMember]
            public float beforeAttackSpeedXRatio { get; private set; }
            [DataMember]
            public float afterAttackSpeedXRatio { get; private set; }
            [DataMember]
            public float attackingRushInitSpeed { get; private set; }
            /// <summary>
            /// An int count, unlike the float rush speed it pairs with, so its sentinel is
            /// OutlierI.
            /// </summary>
            [DataMember]
            public int attackingRushDecelerationTime { get; private set; }

            //プレイヤーへの反応範囲のパラメータ
            [DataMember]
            public float reactionXRange { get; private set; }
            [DataMember]
            public float reactionYRange { get; private set; }
            [DataMember]
            public float keepingXDistance { get; private set; }
            [DataMember]
            public float keepingXDistanceBias { get; private set; }
            [DataMember]
            public float keepingTimeCountXRange { get; private set; }
            [DataMember]
            public float keepingTimeCountYRange { get; private set; }
            /// <summary>
            /// Uses the same Region shape as hitRegion, so it is null until the data provides one.
            /// </summary>
            [DataMember]
            public Region startAttackRegion { get; private set; }
            //時間のパラメータ
            [DataMember]
            public int keepingDistanceTime { get; private set; }
            /// <summary>
            /// The int Bias for keepingDistanceTime, so its spread is counted in whole units.
            /// </summary>
            [DataMember]
            public int keepingDistanceTimeBias { get; private set; }
            [DataMember]
            public int beforeAttackTime { get; private set; }
            [DataMember]
            public int attackingTime { get; private set; }
            [DataMember]
            public int afterAttackTime { get; private set; }
            [DataMember]
            public int goingBackTime { get; private set; }

            /// <summary>
            /// A rectangle given by its center and its size rather than by its corners, so half the
            /// width reaches to each side. For example, centerX 10 with width 20 spans X from 0 to
            /// 20.
            /// </summary>
            [DataContract]
            public class Region
            {
                [DataMember]
                public float centerX { get; private set; }
                [DataMember]
                public float centerY { get; private set; }
                [DataMember]
                public float width { get; private set; }
                [DataMember]
                public float height { get; private set; }


                /// <summary>
                /// Each Region runs this hook as it is read, so hitRegion and startAttackRegion set
                /// their own sentinels independently.
                /// </summary>
                [OnDeserializing]
                public void defaultDeserializing(StreamingContext sc)
                {
                    centerX              = OutlierF;
                    centerY              = OutlierF;
                    width                = OutlierF;
                    height               = OutlierF;
                }
            }

            /// <summary>
            /// Sets every number to its sentinel and both regions to null. A region that appears in
            /// the data is then built separately and runs its own hook first.
            /// </summary>
            [OnDeserializing]
            public void defaultDeserializing(StreamingContext sc)
            {

                maxHp                    = OutlierF;
                atk                      = OutlierF;
                // null marks a missing region, because a reference member has no numeric sentinel.
                hitRegion                = null;
                maxSpeedX                = OutlierF;
                maxSpeedXBias            = OutlierF;
                accelerationX            = OutlierF;
                accelerationXBias        = OutlierF;
                noReactionSpeedXRatio    = OutlierF;
                beforeAttackSpeedXRatio  = OutlierF;
                afterAttackSpeedXRatio   = OutlierF;
                attackingRushInitSpeed   = OutlierF;
                attackingRushDecelerationTime     = OutlierI;
                reactionXRange           = OutlierF;
                reactionYRange           = OutlierF;
                keepingXDistance         = OutlierF;
                keepingXDistanceBias     = OutlierF;
                keepingTimeCountXRange   = OutlierF;
                keepingTimeCountYRange   = OutlierF;
                startAttackRegion        = null;
                keepingDistanceTime      = OutlierI;
                keepingDistanceTimeBias  = OutlierI;
                beforeAttackTime         = OutlierI;
                attackingTime            = OutlierI;
                afterAttackTime          = OutlierI;
                goingBackTime            = OutlierI;
            }
        }

        [DataContract]
        public class LancerParameter
        {
            /// <summary>
            /// Lancer sub-settings read as a separate nested object, with its own hook.
            /// </summary>
            [DataContract]
            public class Adjust
            {
                [DataMember]
                public float speedX { get; private set; }
                [DataMember]
                public float wakeUpDist { get; private set; }
                [DataMember]
                public float adjustDist { get; private set; }
              
                /// <summary>
                /// Covers only the three Adjust numbers; the enclosing LancerParameter does not
                /// touch them.
                /// </summary>
                [OnDeserializing]
                public void defaultDeserializing(StreamingContext sc)
                {
                    speedX               = OutlierF;
                    wakeUpDist           = OutlierF;
                    adjustDist           = OutlierF;
                }
            }

            /// <summary>
            /// Dodge settings, a nested object read independently of Adjust and AttackForward.
            /// </summary>
            [DataContract]
            public class Dodge
            {
                [DataMember]
                public float speedX { get; private set; }
                [DataMember]
                public float moveDistX { get; private set; }
                [DataMember]
                public float rangeWidth { get; private set; }
                [DataMember]
                public float rangeHeight { get; private set; }
                
                /// <summary>
                /// Marks all four Dodge numbers as missing until read.
                /// </summary>
                [OnDeserializing]
                public void defaultDeserializing(StreamingContext sc)
                {
                    speedX               = OutlierF;
                    moveDistX            = OutlierF;
                    rangeWidth           = OutlierF;
                    rangeHeight          = OutlierF;
                }
            }

            /// <summary>
            /// Holds two speeds for the forward attack, one for each of its two parts.
            /// </summary>
            [DataContract]
            public class AttackForward
            {
                [DataMember]
                public float firstAttackSpeed { get; private set; }
                [DataMember]
                public float secondAttackSpeed { get; private set; }

                /// <summary>
                /// Resets both attack speeds to OutlierF before reading.
                /// </summary>
                [OnDeserializing]
                public void defaultDeserializing(StreamingContext sc)
                {
                    firstAttackSpeed     = OutlierF;
                    secondAttackSpeed    = OutlierF;
                }
            }
            [DataMember]
            public float maxHp { get; private set; }
            [DataMember]
            public float atk { get; private set; }
            /// <summary>
            /// 空気抵抗の粗い係数
            /// </summary>
            [DataMember]
            public float airResistCoe { get; private set; }
            /// <summary>
            /// 機械が出す剣波の半径
            /// </summary>
            [DataMember]
            public float attackRadius { get; private set; }
            /// <summary>
            /// adjust, dodge and attackForward are nested objects. The hook below does not set
            /// them, and each one sets its own members' sentinels when it is read.
            /// </summary>
            [DataMember]
            public Adjust adjust { get; private set; }
            [DataMember]
            public Dodge dodge { get; private set; }
            [DataMember]
            public AttackForward attackForward { get; private set; }

            /// <summary>
            /// Resets only the four lancer numbers. The nested objects are not assigned here.
            /// </summary>
            [OnDeserializing]
            public void defaultDeserializing(StreamingContext sc)
            {
                maxHp                = OutlierF;
                atk                  = OutlierF;
                airResistCoe         = OutlierF;
                attackRadius         = OutlierF;
            }
        }

        [DataContract]
        public class CannonParameter
        {
            [DataMember]
            public float maxHp { get; private set; }
            /// <summary>
            /// An int count, so it takes OutlierI while the other cannon values take OutlierF.
            /// </summary>
            [DataMember]
            public int repeatFrame { get; private set; }
            [DataMember]
            public float range { get; private set; }
            [DataMember]
            public float bulletSpeed { get; private set; }
            [DataMember]
            public float bulletAtk { get; private set; }

            /// <summary>
            /// Resets all five cannon numbers before reading, so each missing value shows up as the
            /// sentinel.
            /// </summary>
            [OnDeserializing]
            public void defaultDeserializing(StreamingContext sc)
            {
                maxHp                = OutlierF;
                repeatFrame          = OutlierI;
                range                = OutlierF;
                bulletSpeed          = OutlierF;
                bulletAtk            = OutlierF;
            }
        }
    }
}
