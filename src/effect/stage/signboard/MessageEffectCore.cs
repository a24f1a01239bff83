/*
 * Shows a signboard speech balloon in world space. A small plain balloon bobs in place, then
 * expands to a quarter of the composed message size, and can later shrink back. The constructor
 * renders the balloon art and the message once into a render target. start and end replace the
 * eases array with three Ease animations that write dy, height and width through callbacks. draw
 * adds the bounce offset and picks the plain or the composed image.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.util;

namespace SharedProject1.effect.stage.signboard
{
    class MessageEffectCore : effect.Drawer
    {
        RenderTarget2D composedImage = null;
        private readonly Vector2 position;
        private readonly graphics.Sprite sprite;
        int width;                  // 表示幅
        int height;                 // 表示高さ
        int arrivalWidth;           // 最終的な幅
        int arrivalHeight;          // 最終的な高さ
        int sWidth;                  // 初期幅
        int sHeight;                 // 初期高さ
        int dy;                     // Y顫
        int sDy;                    // Y顫初期値
        int arrivalDy;              // Y顫最終値

        Ease[] eases;

        float dundun = 0;
        float dundunSpeed;
        float dundunCount;
        bool isDunDun;

        // コンストラクタです。
        public MessageEffectCore(Vector2 position, MessageDrawer msgDrawer)
            : base(DrawMode.World)
        {
            this.position = position;

            Vector2 balloonSize = msgDrawer.BalloonSize;
            composedImage = CreateComposedImage(msgDrawer);
            sprite = new graphics.Sprite(graphics.Art.Fukidashi);

            width = 0;
            height = 0;
            sWidth = 20;
            sHeight = 10;
            sDy = -10;

            // A 400x200 balloon gives a final 100x50 with arrivalDy -50. Since dy equals -height
            // both at the start (-10 and 10) and at arrival, the bottom edge stays at position.Y.
            float scale = 0.25f;
            arrivalWidth = (int)(balloonSize.X * scale);
            arrivalHeight = (int)(balloonSize.Y * scale);
            arrivalDy = -arrivalHeight;

            width = sWidth;
            height = sHeight;
            dy = sDy;
        }

        static RenderTarget2D CreateComposedImage(MessageDrawer msgDrawer)
        {
            GraphicsDevice device = Game1.Instance.GraphicsDevice;
            Vector2 balloonSize = msgDrawer.BalloonSize;
            var image = new RenderTarget2D(device, (int)balloonSize.X, (int)balloonSize.Y);

            // 描画先をimageに切り替えて描画しておく
            var oldTargets = device.GetRenderTargets();
            var spriteBatch = Game1.Instance.spriteBatch;

            // The saved targets are restored afterwards; without that, later drawing would keep
            // going into image.
            device.SetRenderTarget(image);
            // Clearing to transparent leaves see-through any pixels the balloon art does not
            // cover.
            device.Clear(Color.Transparent);

            // Begin on Game1's shared batch throws if that batch is already between Begin and End,
            // so this constructor must run outside an active draw.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null);

            spriteBatch.Draw(graphics.Art.Fukidashi, new Rectangle(0, 0, (int)balloonSize.X, (int)balloonSize.Y), Color.White);
            msgDrawer.Draw(spriteBatch);

            spriteBatch.End();

            // 描画先を元に戻す
            device.SetRenderTargets(oldTargets);

            return image;
        }


        public void startDunDun()
        {
            // Only starts when no bounce is running and no grow or shrink animation is held, that
            // is when eases is null. The negative speed sends the balloon upward first.
            if (!isDunDun && eases == null)
            {
                isDunDun = true;
                dundunCount = 0;
                dundunSpeed = -15;
            }
        }

        public bool stopDunDun()
        {
            // Only stops once the bounce has run past 60 count units; otherwise the bounce
            // continues and false is returned.
            if (isDunDun && dundunCount > 60 * 1)
            {
                isDunDun = false;
                dundunCount = 0;
                return true;
            }
            return false;
        }

        public bool start()
        {
            // Refuses to start while dundunCount is below 60, so the balloon must have bounced at
            // least that long first. The old eases are killed before they are replaced.
            if (dundunCount < 60 * 1) {
                return false;
            }
            if (eases != null) {
                foreach (Ease e in eases) {
                    e.kill();
                }
            }
            // dy and height ease over input 0–30 from their current values. width runs over 10–40
            // with inputClamp, and while width still equals sWidth, draw keeps showing the plain
            // balloon image.
            eases = new Ease[] {
                new Ease().back().rot().inputRange(0, 30).outputRange(dy, arrivalDy).autoRun((v) => {
                    dy = (int)v;
                }).autoRemove(),
                new Ease().back().rot().inputRange(0, 30).outputRange(height, arrivalHeight).autoRun((v) => {
                    height = (int)v;
                }).autoRemove(),
                new Ease().back().rotCat().inputClamp().inputRange(10, 40).outputRange(width, arrivalWidth).autoRun((v) => {
                    width = (int)v;
                }).autoRemove()
            };
            // Stops the bounce updates in draw; the last dundun offset is kept.
            isDunDun = false;
            return true;
        }
        public bool isEnd()
        {
            // Having no eases, as before start or after end has fully finished, counts as ended.
            if (eases == null) {
                return true;
            }
            foreach (Ease e in eases) {
                if (!e.isEnd()) {
                    return false;
                }
            }
            return true;
        }

        public void end()
        {
            // The shrink eases run between the start values and the values current at this call.
            eases = new Ease[] {
                new Ease().back().rot().reverse().inputRange(0, 30).outputRange(sDy, dy).autoRun((v) => {
                    dy = (int)v;
                }).autoRemove(),
                new Ease().back().rot().reverse().inputRange(0, 30).outputRange(sHeight, height).autoRun((v) => {
                    height = (int)v;
                }).autoRemove(),
                new Ease().back().rotCat().reverse().inputClamp().inputRange(10, 40).outputRange(sWidth, width).autoRun((v) => {
                    width = (int)v;
                }).autoRemove()
            };
            // count is one local shared by all three callbacks. When the third ease ends, eases
            // becomes null, which lets isEnd return true and lets startDunDun run again.
            int count = eases.Length;
            for (int i = 0; i < eases.Length; i++) {
                // idx is copied on each pass because a for loop variable is a single variable
                // shared by every closure; without the copy, each callback would read 3.
                int idx = i;
                Ease e = eases[i];
                e.setOnEnd(() => {
                    // Skips callbacks from eases that have since been replaced, e.g. by a later
                    // start, so they cannot clear the new array.
                    if (eases[idx] != e) {
                        return;
                    }
                    if (--count == 0) {
                        eases = null;
                    }
                });
            }
        }

        public override bool draw(SpriteBatch spriteBatch)
        {
            if (isDunDun) {
                // dundunCount advances with the play speed; past 80 it restarts the bounce with a
                // fresh upward speed.
                dundunCount += entity.Entity.PlaySpeed;
                if (dundunCount > 80) {
                    dundunCount = 0;
                    isDunDun = false;
                    startDunDun();
                }
                // A simple gravity step: with PlaySpeed 1 the time step is 0.16, and the first
                // frame gives speed -15 + 1.12 = -13.88 and offset -2.22. Positive offsets lie
                // below rest, so on crossing 0 the offset is clamped and the speed is reversed at
                // 60 percent.
                float dundunTime = 0.16f * entity.Entity.PlaySpeed;
                dundunSpeed += 7f * dundunTime;
                dundun += dundunSpeed * dundunTime;
                if (dundun > 0) {
                    dundun = 0;
                    dundunSpeed *= -0.6f;
                }
            }
            // While width is still sWidth, the raw balloon art is drawn instead of the composed
            // image. The rectangle is centred on position.X and placed dy + dundun from
            // position.Y.
            spriteBatch.Draw(width == sWidth ? graphics.Art.Fukidashi : composedImage,
                new Rectangle(Round(position.X) - width / 2, Round(position.Y) + dy + Round(dundun), width, height), Color.White);
            return false;
        }

        private static int Round(float x)
        {
            // Adds 0.5 and truncates. This rounds half up for non-negative x, but for negative x
            // the cast truncates toward zero; e.g. -2.22 gives -1.
            return (int)(x + 0.5f);
        }
    }
}
