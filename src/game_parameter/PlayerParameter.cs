/*
 * Holds the player's tuning values read from data: life and magic points, movement limits, weapon
 * settings and per-spell costs. Weapons and spells live in nested DataContract classes. The outer
 * class and each weapon and spell class have an OnDeserializing hook that writes -99999 into each
 * of their own numbers before reading, so anything the data omits shows up as that sentinel. Magic
 * has no hook, since it holds only spell objects. The outer hook leaves the nested objects alone.
 */
using System.Runtime.Serialization;

namespace SharedProject1.game_parameter
{
    [DataContract]
    class PlayerParameter
    {
        /// <summary>
        /// Sentinels for members missing from the data. Nested classes can use them because they
        /// are private members of the enclosing class.
        /// </summary>
        private const float OutlierF = -99999;
        private const int   OutlierI = -99999;

        //生き死にのパラメータ
        [DataMember]
        public float maxHp { get; private set; }

        //術のパラメータ
        [DataMember]
        public float maxMp { get; private set; }
        /// <summary>
        /// Starting magic points, read separately from the maxMp cap.
        /// </summary>
        [DataMember]
        public float initMp { get; private set; }
        /// <summary>
        /// Regeneration amount named as per frame, unlike the spell durations below, which are
        /// named in seconds.
        /// </summary>
        [DataMember]
        public float mpRecoveryPerFrame { get; private set; }

        //敵から受けた際のパラメーター
        [DataMember]
        public int hpRecoveryByItem { get; private set; }
        /// <summary>
        /// Both this and hpRecoveryByItem are ints, so the hook gives them OutlierI.
        /// </summary>
        [DataMember]
        public int invinsibleTime { get; private set; }

        //移動のパラメーター
        [DataMember]
        public float slideLimit { get; private set; }//この値より速度が大きい状態で滑り開始できる
        [DataMember]
        public float slideMax { get; private set; }
        [DataMember]
        public float walkMax { get; private set; }
        [DataMember]
        public float crawlMax { get; private set; }
        [DataMember]
        public float fallMax { get; private set; }//自然落下速度の限界
        [DataMember]
        public float fallMaxOnWall { get; private set; }//GlidingMagic以外
        [DataMember]
        public float climbMax { get; private set; }
        [DataMember]
        public float jumpSpeed { get; private set; }
        [DataMember]
        public float jumpSpeedOnLadder { get; private set; }
        [DataMember]
        public float jumpSpeedOnWall { get; private set; }
        [DataMember]
        public float walkAcceleration { get; private set; }
        [DataMember]
        public float accelerationInAir { get; private set; }
        /// <summary>
        /// The four Reduction values are separate per situation: floor, air, ladder and attack.
        /// </summary>
        [DataMember]
        public float floorReduction { get; private set; }
        [DataMember]
        public float airReduction { get; private set; }
        [DataMember]
        public float ladderReduction { get; private set; }
        [DataMember]
        public float attackReduction { get; private set; }

        //武器の基本システムのパラメーター
        [DataMember]
        public Shuriken shuriken { get; private set; }
        [DataMember]
        public Sword sword { get; private set; }
        [DataMember]
        public GrapplingHook grapplingHook { get; private set; }

        //各魔術のパラメーター
        [DataMember]
        public Magic magic { get; private set; }

        /// <summary>
        /// Covers all twenty-two numeric player members but none of the nested objects.
        /// </summary>
        [OnDeserializing]
        public void defaultDeserializing(StreamingContext sc)
        {
            maxHp                = OutlierF;
            maxMp                = OutlierF;
            initMp               = OutlierF;
            mpRecoveryPerFrame   = OutlierF;
            hpRecoveryByItem     = OutlierI;
            invinsibleTime       = OutlierI;
            slideLimit           = OutlierF;
            slideMax             = OutlierF;
            walkMax              = OutlierF;
            crawlMax             = OutlierF;
            fallMax              = OutlierF;
            fallMaxOnWall        = OutlierF;
            climbMax             = OutlierF;
            jumpSpeed            = OutlierF;
            jumpSpeedOnLadder    = OutlierF;
            jumpSpeedOnWall      = OutlierF;
            walkAcceleration     = OutlierF;
            accelerationInAir    = OutlierF;
            floorReduction       = OutlierF;
            airReduction         = OutlierF;
            ladderReduction      = OutlierF;
            attackReduction      = OutlierF;
        }



        [DataContract]
        public class Shuriken
        {
            [DataMember]
            public int throwInterval { get; private set; }
            [DataMember]
            public float atk { get; private set; }

            /// <summary>
            /// Resets the throw interval count and damage before reading.
            /// </summary>
            [OnDeserializing]
            public void defaultDeserializing(StreamingContext sc)
            {
                throwInterval        = OutlierI;
                atk                  = OutlierF;
            }
        }

        [DataContract]
        public class Sword
        {
            [DataMember]
            public int swingInterval { get; private set; }
            [DataMember]
            public float atk { get; private set; }

            /// <summary>
            /// Same pattern as Shuriken: an int interval and a float atk.
            /// </summary>
            [OnDeserializing]
            public void defaultDeserializing(StreamingContext sc)
            {
                swingInterval        = OutlierI;
                atk                  = OutlierF;
            }
        }

        [DataContract]
        public class GrapplingHook
        {
            [DataMember]
            public float maxRopeDistance { get; private set; }
            [DataMember]
            public float minRopeDistance { get; private set; }
            /// <summary>
            /// A separate minimum rope distance from minRopeDistance, kept as its own value in the
            /// data.
            /// </summary>
            [DataMember]
            public float minRopeDistanceDragon { get; private set; }
            [DataMember]
            public float stretchSpeed { get; private set; }
            [DataMember]
            public float pullSpeed { get; private set; }

            /// <summary>
            /// Resets all five rope numbers to OutlierF before reading.
            /// </summary>
            [OnDeserializing]
            public void defaultDeserializing(StreamingContext sc)
            {
                maxRopeDistance      = OutlierF;
                minRopeDistance      = OutlierF;
                minRopeDistanceDragon = OutlierF;
                stretchSpeed         = OutlierF;
                pullSpeed            = OutlierF;
            }

        }

        /// <summary>
        /// 魔法
        /// </summary>
        [DataContract]
        public class Magic
        {
            /// <summary>
            /// Magic holds only spell objects and has no hook, so each spell sets its own
            /// sentinels.
            /// </summary>
            [DataMember]
            public Jump jump { get; private set; }
            [DataMember]
            public StrawMan strawMan { get; private set; }
            [DataMember]
            public Glider glider { get; private set; }
            [DataMember]
            public Gravity gravity { get; private set; }
            [DataMember]
            public StopTime stopTime { get; private set; }

            [DataContract]
            public class Jump
            {
                [DataMember]
                public float mpConsume { get; private set; }
                /// <summary>
                /// A float duration named in seconds, unlike the int time counts elsewhere.
                /// </summary>
                [DataMember]
                public float timeLengthSec { get; private set; }

                [OnDeserializing]
                public void defaultDeserializing(StreamingContext sc)
                {
                    mpConsume            = OutlierF;
                    timeLengthSec        = OutlierF;
                }
            }

            [DataContract]
            public class StrawMan
            {
                [DataMember]
                public float mpConsume { get; private set; }

                /// <summary>
                /// StrawMan and Gravity each carry only a magic-point cost.
                /// </summary>
                [OnDeserializing]
                public void defaultDeserializing(StreamingContext sc)
                {
                    mpConsume            = OutlierF;
                }
            }

            [DataContract]
            public class Glider
            {
                [DataMember]
                public float mpConsume { get; private set; }
                [DataMember]
                public float speedX { get; private set; }
                [DataMember]
                public float speedY { get; private set; }

                /// <summary>
                /// Marks the cost and both glide speeds as missing until read.
                /// </summary>
                [OnDeserializing]
                public void defaultDeserializing(StreamingContext sc)
                {
                    mpConsume            = OutlierF;
                    speedX               = OutlierF;
                    speedY               = OutlierF;
                }
            }

            [DataContract]
            public class Gravity
            {
                [DataMember]
                public float mpConsume { get; private set; }

                [OnDeserializing]
                public void defaultDeserializing(StreamingContext sc)
                {
                    mpConsume            = OutlierF;
                }
            }

            [DataContract]
            public class StopTime
            {
                [DataMember]
                public float mpConsume { get; private set; }
                [DataMember]
                public float timeLengthSec { get; private set; }


                /// <summary>
                /// Resets both the cost and the duration, as Jump does.
                /// </summary>
                [OnDeserializing]
                public void defaultDeserializing(StreamingContext sc)
                {
                    mpConsume            = OutlierF;
                    timeLengthSec        = OutlierF;
                }
            }
        }
    }
}
