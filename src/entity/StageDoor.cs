/*
 * Stage-select door that shows its stage's clear state and collected memory items, and enters the
 * stage when the player holds the action input on it. The frame index comes from the constructor
 * and may be animated by a blink. Holding grows tapTime and a loading effect, and past 100 the
 * door saves game data and pushes the events that start the stage. Letting go resets the hold and
 * removes the effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SharedProject1.effect.stage;
using SharedProject1.graphics;
using SharedProject1.input;
using SharedProject1.stage;
using SharedProject1.stage_event;
using SharedProject1.ui;
using SharedProject1.util;

namespace SharedProject1.entity
{
    class StageDoor : Entity
    {
        public int StageNum { get; private set; }
        /// <summary>
        /// Hold counter: it goes up by 2 per held frame and returns to 0 on release or after
        /// entering.
        /// </summary>
        private int tapTime;

        private List<string> EventList;
        /// <summary>
        /// Frame index: itemMemoryNum, plus 4 for the cleared look.
        /// </summary>
        private int id;
        private int itemMemoryNum;
        private int obtainedMemoryNum;

        private StageDoorLoadEffect effect;

        public bool isBlink;
        private float blinkCounter;

        private Easing easing;

        public StageDoor(Stage stage, Vector2 position, int itemMemoryNum,bool isCleared, int stageNum, List<string> EventList)
            : base(stage)
        {
            StageNum = stageNum;

            this.EventList = EventList;
            this.position = position;
            this.itemMemoryNum = itemMemoryNum;
            this.obtainedMemoryNum = 0;
            // Counts the picked-up flags for this stage, e.g. [true,false,true] gives 2 lit lights
            // in Draw.
            for (int i = 0; i < GameData.Instance.ItemMemoryPickedUp[stageNum].Length; i++)
            {
                if (GameData.Instance.ItemMemoryPickedUp[stageNum][i])
                {
                    obtainedMemoryNum++;
                }
            }
            // A cleared door with 2 memory items gets frame 4 + 2 = 6. Uncleared, it gets frame 2.
            if (isCleared)
            {
                id += 4;
            }
            id += itemMemoryNum;

            sprite = Art.StageDoor;
            SetSize(new Vector2(32, 32));

            easing = EasingDesign.Circle().Out().StartGoal(0, 100).InputRange(0, 100);
        }

        public override void Update()
        {
            //blink処理
            if (isBlink)
            {
                // The uncleared frame shows until 70, then cleared and uncleared alternate every 5
                // units. From 90 on it stays cleared, so the blink ends on the cleared frame once
                // the counter passes 100.
                if (blinkCounter < 70 ||
                    (blinkCounter >= 75 && blinkCounter < 80) ||
                    (blinkCounter >= 85 && blinkCounter < 90)
                )
                {
                    id = itemMemoryNum;
                }
                else
                {
                    id = 4 + itemMemoryNum;
                }
                blinkCounter += PlaySpeed;
                if (blinkCounter > 100)
                {
                    isBlink = false;
                }
            }
            //ドアに入る
            if (collision.Collision.on(stage.player, this)
                && (Input.IsKeyPressed(Keys.Z) || Input.touches.ContainsKey(Input.CurrentUI.moveId))
                && stage.player.canMove && Input.CurrentUI is GameUI)
            {
                // Entry needs overlap, Z or the move touch, a player that canMove, and GameUI as
                // the current UI. At 2 per frame, the 52nd consecutive held frame is the first
                // with tapTime above 100.
                if (tapTime > 100)
                {
                    // After PushPlayingEvent the events go in this order: EventList entries, game
                    // clear, this door's stage event, StageEnterEvent. PlayStackTopEvent starts
                    // playback only after all of them are pushed.
                    EventManager.PushPlayingEvent();
                    foreach (string e in EventList)
                    {
                        Event newEvent;
                        if (e.Equals("PlayerPositionSettingEvent"))
                        {
                            // This event gets the door's own coordinates appended to its
                            // descriptor.
                            newEvent = MakeEvent(e + "," + position.X + "," + position.Y);
                        }
                        else
                        {
                            newEvent = MakeEvent(e);
                        }
                        if (newEvent != null)
                        {
                            EventManager.PushEvent(newEvent);
                        }
                    }
                    // Progress is saved before playback starts, and Wait blocks this frame until
                    // Save returns.
                    GameData.Instance.LatestStageNum = stage.StageNumber;
                    GameData.Instance.PlayerPositionInStageSelect = stage.player.position;
                    Task task = new Task(() => GameData.Instance.Save());
                    task.Start();
                    task.Wait();
                    EventManager.PushEvent(new GameClearEvent(stage.StageNumber));
                    EventManager.PushEvent(MakeEvent("StageEvent," + StageNum));
                    EventManager.PushEvent(new StageEnterEvent());
                    EventManager.PlayStackTopEvent();

                    tapTime = 0;
                }
                else
                {
                    if (effect == null)
                    {
                        effect = new StageDoorLoadEffect(position);
                    }
                    stage.AddEffect(effect);
                    tapTime += 2;
                }
            }
            else
            {
                tapTime = 0;
            }
            #region タップ時の演出
            // Ending a hold kills the effect and drops it, so the next hold creates a new one.
            if (tapTime == 0)
            {
                if (effect != null)
                {
                    effect.Kill();
                }
                effect = null;
            }
            if (effect != null)
            {
                // Effect progress is tapTime passed through a circular ease-out that maps 0–100 to
                // 0–100.
                effect.SetTapTime(easing.Value(tapTime));
            }
            #endregion
        }

        private Event MakeEvent(string e)
        {
            // Descriptors are comma-separated with the type first, e.g. "TutorialEvent,3,5,7"
            // becomes TutorialEvent(3, [5, 7]). Unknown types return null, which Update skips.
            string[] split = e.Split(',');
            switch (split[0])
            {
                case "StageEvent":
                    return new StageEvent(int.Parse(split[1]));
                case "TutorialEvent":
                {
                    string[] objID = new string[split.Length - 2];
                    Array.Copy(split, 2, objID, 0, split.Length - 2);
                    return new TutorialEvent(int.Parse(split[1]),objID.Select(arg => int.Parse(arg)).ToArray());
                }
                case "PlayerPositionSettingEvent":
                    return new PlayerPositionSettingEvent(new Vector2(float.Parse(split[1]), float.Parse(split[2])));
                case "StageDoorOpeningEvent":
                    return new StageDoorOpeningEvent(int.Parse(split[1]));
                default:
                    return null;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch,position,id);
            // Lights sit 11 px below the door: one centred, two at ±8 px, three at −8, 0 and +8.
            // Only the first obtainedMemoryNum of them are drawn.
            Vector2 p = position + new Vector2(0, 11);
            switch (itemMemoryNum)
            {
                case 1:
                    if (obtainedMemoryNum > 0)
                        Art.DoorLight.Draw(spriteBatch, p);
                    break;
                case 2:
                    if (obtainedMemoryNum > 0)
                        Art.DoorLight.Draw(spriteBatch, p + new Vector2(-8, 0));
                    if (obtainedMemoryNum > 1)
                        Art.DoorLight.Draw(spriteBatch, p + new Vector2(8, 0));
                        break;
                case 3:
                    if (obtainedMemoryNum > 0)
                        Art.DoorLight.Draw(spriteBatch, p + new Vector2(-8, 0));
                    if (obtainedMemoryNum > 1)
                        Art.DoorLight.Draw(spriteBatch, p);
                    if (obtainedMemoryNum > 2)
                        Art.DoorLight.Draw(spriteBatch, p + new Vector2(8, 0));
                    break;
            }
        }
    }
}
