/*
 * Runs a playable stage: the constructor builds a Stage, wires it into EventManager, queues events
 * and hands the stage's player to the current UI. Update advances the stage before the events, and
 * Draw renders world then screen in separate sprite batches.
 */
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.effect;
using SharedProject1.input;
using SharedProject1.stage;
using SharedProject1.stage_event;

namespace SharedProject1.scene
{
    internal class SceneStage:Scene
    {
        private Stage stage;
        private Android.Content.Context context;
        public object GameScene { get; private set; }

        /// <summary>
        /// The sound room loads stage 300 without the opening event; the normal game loads stage
        /// 100 and pushes OpeningSceneEvent last, before PlayStackTopEvent starts playback.
        /// </summary>
        public SceneStage(bool isSoundRoom, Android.Content.Context context)
        {
            EffectManager.Instance.InitScreenBackEffect();
            this.context = context;
            stage = new Stage(100,context);

            if (isSoundRoom)
            {
                stage = new Stage(300, context);
                EventManager.Init(this, stage, stage.player);
                EventManager.PushEvent(new EmptyEvent());
                EventManager.PushEvent(new FreezeEvent());
            }
            else
            {
                stage = new Stage(100,context);
                EventManager.Init(this, stage, stage.player);
                EventManager.PushEvent(new EmptyEvent());
                EventManager.PushEvent(new FreezeEvent());
                EventManager.PushEvent(new OpeningSceneEvent());
            }


            EventManager.PlayStackTopEvent();
            // Input.Update copies this player onto each UI it switches to, so it must be set here.
            Input.CurrentUI.player = stage.player;
        }

        public override void Update()
        {
            stage.Update();
            EventManager.Update();
        }

        public void SetStage(int stageNo)
        {
            stage = new Stage(stageNo,context);
            // Passes the new stage and player to EventManager through SetInstance rather than
            // Init.
            EventManager.SetInstance(this, stage, stage.player);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Expects the caller to have begun spriteBatch; it is restarted with the world setup,
            // then the screen setup, and left open for the caller to end.
            spriteBatch.End();
            Game1.Instance.BeginWorldSpriteBatch();
            DrawWorld(spriteBatch);
            
            spriteBatch.End();
            Game1.Instance.BeginScreenSpriteBatch();
            DrawScreen(spriteBatch);


        }
        private void DrawWorld(SpriteBatch spriteBatch)
        {
            /*******ここから下にWorldに描く画像処理を書く*******/
            stage.Draw(spriteBatch);

            /*******ここまで*******/

            

        }
        private void DrawScreen(SpriteBatch spriteBatch)
        {
            EffectManager.Instance.DrawScreenBackEffect(spriteBatch);
            //UI
            Input.CurrentUI.Draw(spriteBatch);
        }
    }
}
