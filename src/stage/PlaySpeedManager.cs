/*
 * Sets the shared Entity.PlaySpeed once per Update from three sources: a hold-to-slow touch button
 * on the game UI, a countdown started after the player is hit, and conditions that freeze play.
 * Each Update reads the button, drops slow mode if the current UI is not GameUI, ticks the
 * countdown, and then decides the speed. Slow mode is mirrored into the player's slow flag.
 */
using SharedProject1.entity;
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using SharedProject1.input;
using SharedProject1.stage_event;
using SharedProject1.ui;
using System;

namespace SharedProject1.stage
{
    /// <summary>
    /// プレイ速度管理クラス
    /// </summary>
    class PlaySpeedManager
    {
        private readonly float SLOW_MODE_SPEED;
        /// <summary>
        /// Counted in play-speed units, since Update subtracts the slow-mode factor each frame. For
        /// example, with a factor of 0.5, a count of 31 takes 62 updates to reach 0 instead of 31.
        /// </summary>
        private readonly int AFTER_DAMAGE_SLOW_TIME;
        private readonly float AFTER_DAMAGE_SLOW_SPEED;

        public PlaySpeedManager()
        {
            // These values are copied into readonly fields here, so later edits to
            // GameParameter.General do not change an existing manager.
            GeneralParameter generalParameter = GameParameter.General;

            SLOW_MODE_SPEED = generalParameter.slowModeSpeed;
            AFTER_DAMAGE_SLOW_TIME = generalParameter.afterDamageSlowTime;
            AFTER_DAMAGE_SLOW_SPEED = generalParameter.afterDamageSlowSpeed;
        }


        /* メンバ変数 */
        private float afterDamageSlowCount;             // 敵に当たった後のスロー時間
        private bool SlowMode;                          // スローモード
        /// <summary>
        /// Set by other code. While it is true, DecidePlaySpeed forces speed 0.
        /// </summary>
        public bool IsTimeStopEventNow { private get; set; }       // 時間停止イベントか


        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="player">プレイヤー</param>
        public void Update(Player player)
        {
            // スローのボタンを押しているかチェック
            ProcessSlowModeInputByButton(player);


            // スローモードかどうか
            if (Input.CurrentUI is GameUI == false)
            {
                // Leaving the game screen clears slow mode so it cannot carry over.
                StopSlowMode(player);
            }

            // 実速度
            float playSpeed = SlowMode ? SLOW_MODE_SPEED : 1f;


            // 被弾後の時間を減らす
            afterDamageSlowCount = Math.Max(afterDamageSlowCount - playSpeed, 0f);


            // プレイ速度を計算する
            DecidePlaySpeed();
        }


        /// <summary>
        /// スローモード開始と終了をボタン押下で行う
        /// </summary>
        /// <param name="player">プレイヤー</param>
        private void ProcessSlowModeInputByButton(Player player)
        {
            if (Input.CurrentUI is GameUI == false)
            {
                return;
            }

            // 押している間の処理
            if ((Input.touches.ContainsKey(((GameUI)Input.CurrentUI).slowId) == true)
                && (Input.touches[((GameUI)Input.CurrentUI).slowId].State == Input.TouchState.OnTouch)
                && (SlowMode == false))
            {
                // Slow mode starts only on the OnTouch state, and only when it is not already
                // active.
                StartSlowMode(player);
            }

            // 離したとき
            if ((Input.touches.ContainsKey(((GameUI)Input.CurrentUI).slowId) == true)
                && (Input.touches[((GameUI)Input.CurrentUI).slowId].State == Input.TouchState.End))
            {
                // An End state on the same touch id turns slow mode off.
                StopSlowMode(player);
            }
        }


        /// <summary>
        /// スローモード開始
        /// </summary>
        /// <param name="player">プレイヤー</param>
        private void StartSlowMode(Player player)
        {
            player.slow = true;
            // The player's flag and SlowMode are changed together here and in StopSlowMode.
            SlowMode = true;
        }


        /// <summary>
        /// スローモード終了
        /// </summary>
        /// <param name="player">プレイヤー</param>
        private void StopSlowMode(Player player)
        {
            player.slow = false;
            SlowMode = false;
        }


        /// <summary>
        /// プレイ速度を計算する
        /// </summary>
        private void DecidePlaySpeed()
        {
            // 時間停止イベント中、ゲーム画面以外、ステージ選択へ戻る際はプレイ停止とする
            if((IsTimeStopEventNow == true)
                || ((Input.CurrentUI is GameUI == false) && (Input.CurrentUI is BlankUI == false))
                || ((EventManager.PlayingEvent is ReturnToStageSelectEvent == true)))
            {
                // When this condition holds, the slow factors below are skipped. BlankUI is not
                // frozen, although Update has already cleared slow mode for it.
                Entity.PlaySpeed = 0f;
                return;
            }

            // 基本スピード
            Entity.PlaySpeed = 1f;

            // スローモードでスローにする
            if (SlowMode == true)
            {
                Entity.PlaySpeed *= SLOW_MODE_SPEED;
            }

            // 被弾後スローの最中はスロー中は速度を遅くする
            if(IsAfterDamageSlow() == true)
            {
                // The factors multiply. For example, slow mode 0.5 and damage slow 0.5 give a
                // speed of 0.25.
                Entity.PlaySpeed *= AFTER_DAMAGE_SLOW_SPEED;
            }
        }


        /// <summary>
        /// 被弾後スローフラグのチェック
        /// </summary>
        /// <returns></returns>
        private bool IsAfterDamageSlow()
        {
            return (afterDamageSlowCount > 0);
            
        }


        /// <summary>
        /// 敵に当たった時の演出開始
        /// </summary>
        public void StartAfterDamageSlow()
        {
            // +1するのは、開始フレームをスロー時間にカウントしないため
            afterDamageSlowCount = AFTER_DAMAGE_SLOW_TIME + 1;
        }
    }
}
