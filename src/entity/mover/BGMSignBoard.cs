/*
 * Signboard that shows a text message and is tied, through an AIBGMSignBoard, to a music track
 * chosen by name. The constructor creates the message effect at the board's horizontal centre,
 * looks the name up in a static table of the game's music players, and hands both the effect and
 * the player to the AI.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.effect.stage.signboard;
using SharedProject1.entity.mover.ai;
using SharedProject1.graphics;
using SharedProject1.sound.bgm;
using System.Collections.Generic;
using SharedProject1.stage;
using SharedProject1.sound;

namespace SharedProject1.entity.mover
{
    class BGMSignBoard : SignBoard
    {
        private static readonly Dictionary<string, IBGMPlayer> dictionary = new Dictionary<string, IBGMPlayer>()
        {
            { "Title",Sound.Title},
            { "StageSelect",Sound.StageSelect },
            { "TutorialStage",Sound.TutorialStage },
            { "Stage1",Sound.Stage1 },
            { "Stage2",Sound.Stage2 },
            { "Boss",Sound.Boss },
            { "Ending",Sound.Ending },
        };
        private readonly IBGMPlayer bgm;

        public BGMSignBoard(Stage stage, Vector2 position,string text,string bgmName) 
            : base(stage, position)
        {
            MessageEffect effect = new MessageStringEffect(this.position + new Vector2(Art.SignBoard.Width / 2, 0), text, this);
            stage.AddEffect(effect);
            // An unknown name leaves bgm null, and that null is what the AI receives.
            dictionary.TryGetValue(bgmName,out this.bgm);
            AI ai = new AIBGMSignBoard(this, bgm, effect);
            AddAI(ai);
        }
    }
}
