/*
 * Runs the game host. The constructor loads saved game and setting data. LoadContent builds the
 * sprite batch, the BasicEffect, two screen-sized render targets and the start-menu scene. Each
 * frame, Update hands game logic to a debug-wrapped updater and Draw renders. Drawing goes world
 * layer, then screen layer, into render target 0, then through any post drawers that ping-pong
 * between the two targets, and finally onto the back buffer. Each drawer layer keeps a current
 * list and a next list: a drawer whose draw returns false is kept for the following frame, and
 * newly added drawers wait in the next list until the current pass ends.
 */
using System.Collections.Generic;
using Android.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SharedProject1.core;
using SharedProject1.effect;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.input;
using SharedProject1.scene;
using SharedProject1.stage;
using SharedProject1.util;
using SharedProject1.entity;
using SharedProject1.sound;

namespace SharedProject1
{
    public class Game1 : Game
    {
        /// <summary>
        /// Set by the constructor to the most recently built game; Viewport and ScreenSize read
        /// through it, so they need the game constructed and its graphics device created.
        /// </summary>
        public static Game1 Instance { get; private set; }
        public static Viewport Viewport => Instance.GraphicsDevice.Viewport;
        /// <summary>
        /// Size of the actual viewport, which can differ from the preferred 1280x720 back buffer on
        /// a full-screen device.
        /// </summary>
        public static Vector2 ScreenSize => new Vector2(Viewport.Width, Viewport.Height);

        /// <summary>
        /// Refreshed at the start of every Update, so code run by the updater sees the latest tick.
        /// </summary>
        public static GameTime GameTime { get; private set; }
        internal Scene GameScene { get; private set; }

        /// <summary>
        /// Both stepper lists are handed to the Updater in the constructor; addStepper only appends
        /// to nextSteps.
        /// </summary>
        private readonly List<Stepper> steps = new List<Stepper>();
        private readonly List<Stepper> nextSteps = new List<Stepper>();
        /// <summary>
        /// Each layer pairs an active list with a next list; a draw pass refills the active list
        /// with the drawers that returned false plus anything added since the last pass.
        /// </summary>
        private readonly List<Drawer> worldDraws = new List<Drawer>();
        private readonly List<Drawer> nextWorldDraws = new List<Drawer>();
        private readonly List<Drawer> screenDraws = new List<Drawer>();
        private readonly List<Drawer> nextScreenDraws = new List<Drawer>();
        private readonly List<PostDrawer> postDraws = new List<PostDrawer>();
        private readonly List<PostDrawer> nextPostDraws = new List<PostDrawer>();

        /// <summary>
        /// Index 0 receives the world and screen layers; post drawers alternate between the two.
        /// </summary>
        private readonly RenderTarget2D[] renderTarget = new RenderTarget2D[2];

        private readonly GameProcessingTimeMeasure timeMeasure = new GameProcessingTimeMeasure();
        public float UpdatingTime => this.timeMeasure.UpdatingTime;
        public float DrawingTime => this.timeMeasure.DrawingTime;
        public float UpdatingFrameRate => this.timeMeasure.UpdatingFrameRate;
        public float DrawingFrameRate => this.timeMeasure.DrawingFrameRate;
        /// <summary>
        /// Changes only through CountFrame; Println and the memory sample in Update key off it.
        /// </summary>
        public int FrameNumber { get; private set; }

        public void CountFrame() { FrameNumber++; }

        public void Println(object msg)
        {
            System.Console.WriteLine($"{FrameNumber}: {msg}");
        }

        GraphicsDeviceManager graphics;
        public SpriteBatch spriteBatch;
        public BasicEffect effect;

        /// <summary>
        /// Refreshed when FrameNumber is a multiple of 60, after a forced full collection, so it
        /// reflects the live heap.
        /// </summary>
        public long currentMemorySize;

        readonly IUpdater updater;

        Android.Content.Context context;

        public Game1(Context context)
        {
            Instance = this;
            this.graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            this.context = context;

            graphics.IsFullScreen = true;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // Per-frame logic goes through UpdaterForDebug wrapping an Updater that shares this
            // game's steps and nextSteps lists.
            this.updater = new UpdaterForDebug(new Updater(this, steps, nextSteps));

            GameData.Instance = new GameData();
            GameData.Instance.Load();
            SettingData.Instance = new SettingData();
            SettingData.Instance.Load();
            // Settings are loaded in the constructor, so the volumes are already set when
            // Sound.Load runs in LoadContent.
            Sound.BGMVolume = SettingData.Instance.BGMVol;
            Sound.SEVolume = SettingData.Instance.SEVol;
        }
        public static DebugDisplay DebugDisp { get; } = new DebugDisplay();
        public static bool DisplaysDebug { get; set; } = true;

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            this.spriteBatch = new SpriteBatch(GraphicsDevice);
            this.effect = new BasicEffect(GraphicsDevice);
            this.effect.TextureEnabled = true;
            this.effect.VertexColorEnabled = true;
            // Integer entity scale: 4 per unit of the smaller screen ratio against 1280x720,
            // truncated; 1920x1080 gives 6, and 2400x1080 gives min(1.5, 1.875) * 4 = 6.
            Entity.MAGNIFICATION = (int)(System.Math.Min(ScreenSize.Y / 720.0f, ScreenSize.X / 1280.0f) * 4);
            View.Init(this.effect);
            // Point filtering on sampler 0 picks the nearest texel instead of blending neighbours.
            GraphicsDevice.SamplerStates[0] = new SamplerState() { Filter = TextureFilter.Point };

            Art.Load(Content);
            Sound.Load(Content, context);
            GameParameter.Load(context);

            // Sized to the viewport at load time so the final blit at the origin covers the screen
            // 1:1.
            this.renderTarget[0] = new RenderTarget2D(GraphicsDevice, (int)ScreenSize.X, (int)ScreenSize.Y);
            this.renderTarget[1] = new RenderTarget2D(GraphicsDevice, (int)ScreenSize.X, (int)ScreenSize.Y);

            Input.Init();

            // A scene must exist before the first Draw, since DrawScreen draws GameScene
            // unconditionally.
            this.setScene(SceneFactory.SceneType.StartMenu);
        }

        protected override void UnloadContent()
        {
            this.effect.Dispose();
        }

        protected override void Update(GameTime gameTime)
        {
            this.timeMeasure.BeforeUpdate();

            GameTime = gameTime;

            // Back on the first gamepad or Escape on the keyboard ends the game.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                Exit();
            }

            this.updater.Update();

            base.Update(gameTime);

            this.timeMeasure.AfterUpdate();

            // GetTotalMemory(true) waits for a full collection before measuring, so its cost falls
            // only once every 60 frames.
            if (FrameNumber % 60 == 0)
                this.currentMemorySize = System.GC.GetTotalMemory(true);
        }

        protected override void Draw(GameTime gameTime)
        {
            this.timeMeasure.BeforeDraw();
            
            // Both targets start the frame black, and target 0 stays bound as the destination for
            // the world and screen layers.
            GraphicsDevice.SetRenderTarget(this.renderTarget[1]);
            GraphicsDevice.Clear(Color.Black);
            GraphicsDevice.SetRenderTarget(this.renderTarget[0]);
            GraphicsDevice.Clear(Color.Black);

            // The world layer is drawn first, through the BasicEffect at full alpha; the screen
            // layer then goes over it without the effect.
            this.BeginWorldSpriteBatch();
            this.DrawWorld();

            this.spriteBatch.End();

            this.BeginScreenSpriteBatch();
            this.DrawScreen();

            this.spriteBatch.End();

            // i starts at 0, so with no post drawers the final blit reads target 0. Each post
            // drawer flips the bound target, clears it to transparent and draws the other target
            // into it; one that returns false stays for the next frame.
            int i = 0;
            foreach (PostDrawer pDraw in this.postDraws)
            {
                // Example: with two post drawers, the first draws target 0 into target 1, the
                // second draws target 1 into target 0, and the final blit reads target 0.
                i = (i + 1) % 2;
                GraphicsDevice.SetRenderTarget(this.renderTarget[i]);
                GraphicsDevice.Clear(Color.Transparent);
                if (!pDraw.draw(this.renderTarget[1 - i], this.spriteBatch)) {
                    this.nextPostDraws.Add(pDraw);
                }
            }

            // Post drawers that returned false, plus ones added during this frame, become next
            // frame's list.
            this.postDraws.Clear();
            this.postDraws.AddRange(this.nextPostDraws);
            this.nextPostDraws.Clear();

            // Back to the back buffer, copying the last written target at the origin.
            GraphicsDevice.SetRenderTarget(null);
            this.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null);
            spriteBatch.Draw(this.renderTarget[i], Vector2.Zero, Color.White);
            spriteBatch.End();

            base.Draw(gameTime);

            this.timeMeasure.AfterDraw();
        }

        /// <summary>
        /// Replaces the running scene with a fresh one from SceneFactory, built with the Android
        /// context.
        /// </summary>
        internal void setScene(SceneFactory.SceneType type)
        {
            this.GameScene = SceneFactory.MakeScene(type, this.context);
        }

        public void BeginWorldSpriteBatch()
        {
            this.BeginWorldSpriteBatch(1);
        }

        /// <summary>
        /// alpha sets the BasicEffect's Alpha for every sprite in this world batch; with Deferred
        /// sorting, the sprites are sent at End.
        /// </summary>
        public void BeginWorldSpriteBatch(float alpha)
        {
            this.effect.Alpha = alpha;
            this.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, null, this.effect);
        }

        public void BeginScreenSpriteBatch()
        {
            // Immediate mode with no effect sends each sprite at once, so screen items appear in
            // call order over the world layer.
            this.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, null);
        }

        private void DrawWorld()
        {
            // A drawer that returns true is finished and dropped; one that returns false is
            // carried into the next frame.
            foreach (Drawer pDraw in this.worldDraws)
            {
                if (!pDraw.draw(this.spriteBatch)) {
                    this.nextWorldDraws.Add(pDraw);
                }
            }
            // A drawer queued by addDrawer is first drawn in the pass after the one that moves it
            // here, so one added during Update appears a frame later.
            this.worldDraws.Clear();
            this.worldDraws.AddRange(this.nextWorldDraws);
            this.nextWorldDraws.Clear();
        }

        private void DrawScreen()
        {
            // Screen layer order: scene, front effects, debug text when DisplaysDebug is set, then
            // queued screen drawers on top.
            this.GameScene.Draw(this.spriteBatch);
            EffectManager.Instance.DrawScreenFrontEffect(this.spriteBatch);
            if (Game1.DisplaysDebug)
                Game1.DebugDisp.Draw(this.spriteBatch);
            foreach (Drawer pDraw in this.screenDraws)
            {
                if (!pDraw.draw(this.spriteBatch)) {
                    this.nextScreenDraws.Add(pDraw);
                }
            }
            this.screenDraws.Clear();
            this.screenDraws.AddRange(this.nextScreenDraws);
            this.nextScreenDraws.Clear();
        }


        /// <summary>
        /// The stepper only joins nextSteps; when it starts stepping is up to the Updater.
        /// </summary>
        public void addStepper(Stepper s)
        {
            this.nextSteps.Add(s);
        }

        [System.Obsolete]
        public void addDrawer(Drawer d)
        {
            // The drawer's mode picks its list; a PostEffect drawer must be a PostDrawer instance,
            // or the cast throws InvalidCastException.
            switch (d.mode)
            {
                case Drawer.DrawMode.World:
                    nextWorldDraws.Add(d);
                    break;

                case Drawer.DrawMode.Screen:
                    this.nextScreenDraws.Add(d);
                    break;

                case Drawer.DrawMode.PostEffect:
                    this.nextPostDraws.Add((PostDrawer) d);
                    break;
                
            }
        }

        /// <summary>
        /// Drops every current and pending drawer of all three layers; steppers are left alone.
        /// </summary>
        public void InitDrawer()
        {
            this.worldDraws.Clear();
            this.nextWorldDraws.Clear();
            this.screenDraws.Clear();
            this.nextScreenDraws.Clear();
            this.postDraws.Clear();
            this.nextPostDraws.Clear();
        }
    }
}
