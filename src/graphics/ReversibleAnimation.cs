using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.graphics
{
    /// <summary>
    /// Steps a sprite-sheet id through loopMinID..loopMaxID, both inclusive, one id per interval
    /// units of frame. frame advances by the shared Entity.PlaySpeed, so all instances speed up or
    /// slow down together.
    /// </summary>
    internal class ReversibleAnimation
    {
        /// <summary>
        /// ループ範囲の始まり
        /// </summary>
        private int loopMinID;
        /// <summary>
        /// ループ範囲の終わり
        /// </summary>
        private int loopMaxID;
        /// <summary>
        /// 画像を切り替える間隔
        /// </summary>
        private int interval;
        /// <summary>
        /// 再生方向が逆かどうか
        /// </summary>
        private bool isReverse;
        /// <summary>
        /// スプライトシート内での指定状態のid
        /// </summary>
        private int id;
        /// <summary>
        /// 描画する時のフレーム
        /// </summary>
        private float frame;
        /// <summary>
        /// フレームによるidの更新を行うかどうか
        /// </summary>
        private bool updatesId;
        /// <summary>
        /// true = id が 最大値(isReverse == false) or 最小値(isReverse == true)
        /// を超えてアニメーションが終了した時。
        /// false = アニメーションの終了が解除された時。
        /// </summary>
        private bool hasFinished;

        /// <summary>
        /// アニメーションを描画するスプライト
        /// </summary>
        public Sprite sprite { get; private set; }
        /// <summary>
        /// アニメーションをループさせるかどうか。
        /// ループ範囲はloopMinIDからloopMaxIDまで。
        /// </summary>
        public bool Loops { private get; set; } = true;

        /// <summary>
        /// <para>アニメーションのリバースが考えられているので、足りていない引数はIDの最大値と最小値で補完すると良い。</para>
        /// <para>IDが特殊な場合(ループが不連続な時など)は更新メソッドを呼び出すだけでなく毎フレーム、このIDを制御するとリバースアニメーションが実現できる。</para>
        /// <para>例。以下のIDが不連続になる場所はid == 2に補完されている。0, 1, 1, 2, 1, 1, 0, と言う遷移になる。</para>
        /// <para>new ReversibleAnimation(sprite, interval, loopMinID = 0, loopMaxID = 1, initID = 0, false);</para>
        /// <para>new ReversibleAnimation(sprite, interval, loopMinID = 1, loopMaxID = 2, initID = 2, true);</para>
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="interval"></param>
        /// <param name="loopMinID"></param>
        /// <param name="loopMaxID"></param>
        /// <param name="initID"></param>
        /// <param name="isReverse"></param>
        public ReversibleAnimation(Sprite sprite, int interval, int loopMinID, int loopMaxID, int initID, bool isReverse)
        {
            this.sprite = sprite;
            this.interval = interval;
            this.loopMinID = loopMinID;
            this.loopMaxID = loopMaxID;
            this.isReverse = isReverse;
            id = initID;
            frame = 0;
            updatesId = false;
        }

        /// <summary>
        /// 通常のアニメーションを実現する。
        /// </summary>
        public ReversibleAnimation(Sprite sprite, int interval, int loopMinID, int loopMaxID, int initID)
            : this(sprite, interval, loopMinID, loopMaxID, initID, false) { }

        /// <summary>
        /// 基本的に使わない。
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="interval"></param>
        /// <param name="loopMinID"></param>
        /// <param name="loopMaxID"></param>
        /// <param name="isReverse"></param>
        public ReversibleAnimation(Sprite sprite, int interval, int loopMinID, int loopMaxID, bool isReverse)
            : this(sprite, interval, loopMinID, loopMaxID, loopMinID, isReverse) { id = isReverse ? loopMaxID : loopMinID; }

        /// <summary>
        /// 全て（or ほぼ）の画像部分を切り替える。
        /// </summary>
        public ReversibleAnimation(Sprite sprite, int interval, int initID, bool isReverse)
            : this(sprite, interval, 0, sprite.NumFrame - 1, initID, isReverse) { }

        /// <summary>
        /// ループする範囲だけ指定して、順方向に再生する。
        /// </summary>
        public ReversibleAnimation(Sprite sprite, int interval, int loopMinID, int loopMaxID)
            : this(sprite, interval, loopMinID, loopMaxID, false) { }

        /// <summary>
        /// 0から順方向
        /// </summary>
        public ReversibleAnimation(Sprite sprite, int interval, int initID)
            : this(sprite, interval, initID, false) { }
        /// <summary>
        /// 全画像をループ。isReverseなら後ろから
        /// </summary>
        public ReversibleAnimation(Sprite sprite, int interval, bool isReverse)
            : this(sprite, interval, 0, sprite.NumFrame - 1, isReverse) { }

        /// <summary>
        /// 0から順方向
        /// </summary>
        public ReversibleAnimation(Sprite sprite, int interval)
            : this(sprite, interval, false) { }

        public void Update()
        {
            // UpdateID reads frame before UpdateFrame advances it. With PlaySpeed 1 and interval
            // 4, frame runs 0,1,2,3 and id steps on every 4th Update.
            UpdateID();
            UpdateFrame();
        }

        private void UpdateID()
        {
            // A step happens on a call where the integer part of frame equals interval - 1, or
            // where frame wraps on this call, so a PlaySpeed that skips that integer still steps.
            // updatesId stops a slow PlaySpeed from stepping twice, such as 0.5 at frame 3.0 and
            // then 3.5.
            if (((int)frame == interval - 1 || frame + SharedProject1.entity.Entity.PlaySpeed >= interval) && !updatesId)
            {
                // Cleared on each step, so the flag only describes the latest step. When not
                // looping, every further step clamps again and sets it back to true.
                hasFinished = false;
                updatesId = true;

                if (isReverse)
                {
                    id--;
                    // This is an equality test, so id must already lie inside the range, which
                    // SetLoopInfo keeps. Otherwise id runs past the bound without wrapping.
                    if (id == loopMinID - 1)
                    {
                        id = Loops ? loopMaxID : loopMinID;
                        hasFinished = true;
                    }
                }
                else
                {
                    id++;
                    if (id == loopMaxID + 1)
                    {
                        id = Loops ? loopMinID : loopMaxID;
                        hasFinished = true;
                    }
                }
            }
        }

        /// <summary>
        /// 現在のアニメーションが終了したか。
        /// </summary>
        /// <returns></returns>
        public bool HasFinished()
        {
            // The flag is ignored while Loops is true, so a looping animation never reports
            // finishing.
            return !Loops && hasFinished;
        }

        /// <summary>
        /// <para>総アニメーションフレーム数（Interval）に限らず、１回のゲームループに等速で進む</para>
        /// </summary>
        private void UpdateFrame() 
        {
            // 前フレームとframeの整数部が異なっていたら、updatesIdを解除する
            if ((int)frame != (int)(frame + SharedProject1.entity.Entity.PlaySpeed))
            {
                updatesId = false;
            }
            // Wraps frame into [0, interval), so interval must be positive.
            frame = (frame + SharedProject1.entity.Entity.PlaySpeed) % interval;
        }

        /// <summary>
        /// 呼び出されたら、このクラスの挙動について初期化を行う。
        /// </summary>
        public void InitAnimation()
        {
            frame = 0;
            // updatesId is left as it is; a replay has not finished yet.
            hasFinished = false;
            id = isReverse ? loopMaxID : loopMinID;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, Vector2 origin, SpriteEffects effect)
        {
            sprite.Draw(spriteBatch, position, id, origin, effect);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, Vector2 origin)
        {
            sprite.Draw(spriteBatch, position, id, origin);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, SpriteEffects effect)
        {
            sprite.Draw(spriteBatch, position, id, effect);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {
            sprite.Draw(spriteBatch, position, id);
        }

        public void ReverseDirection()
        {
            isReverse = !isReverse;
        }
        public void SetPlayDirection(bool isReverse)
        {
            this.isReverse = isReverse;
        }
        public void SetLoopInfo(int loopMinID, int loopMaxID)
        {
            this.loopMinID = loopMinID;
            this.loopMaxID = loopMaxID;
            // Clamps id into the new range so the wrap checks in UpdateID still fire. If loopMinID
            // exceeds loopMaxID, id ends at loopMaxID.
            id = id < loopMinID ? loopMinID : id;
            id = loopMaxID < id ? loopMaxID : id;
        }

        /// <summary>
        /// アニメーションの切り替え間隔
        /// </summary>
        public int Interval
        {
            get
            {
                return interval;
            }
            set
            {
                // Divides by the old interval before replacing it, keeping the same share of the
                // period elapsed: frame 3 of interval 4 becomes 6 of interval 8.
                frame = frame * value / interval;
                interval = value;
            }
        }

        /// <summary>
        /// 現在のアニメーションの状態。スプライトシート内での位置
        /// </summary>
        public int currentId { get { return id; } }
    }
}
