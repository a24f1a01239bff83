/*
 * Static hub for all game audio. Load builds every background-music player and sound-effect player
 * once, and the game then triggers them through these static properties. All players share one
 * Volume object and one SEManager queue, so volume levels and effect mixing are handled in one
 * place. Music state lives in CurrentBGM, which code outside this class changes only through the
 * callback handed to BGMLoader. Load must run before any property is used, and Update must run
 * once per frame, because queued effects only sound during that call and range-loop players only
 * seek during it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using SharedProject1.sound.se;
using Android.Content;
namespace SharedProject1.sound
{
    using SharedProject1.sound.bgm;
    class Sound
    {
        public static IBGMPlayer Title { get; private set; }
        public static IBGMPlayer StageSelect { get; private set; }
        public static IBGMPlayer TutorialStage { get; private set; }
        public static IBGMPlayer Stage1 { get; private set; }
        public static IBGMPlayer Stage2 { get; private set; }
        public static IBGMPlayer Boss { get; private set; }
        public static IBGMPlayer Ending { get; private set; }
        public static IBGMPlayer StopTimeBGM { get; private set; }

        /// <summary>
        /// Whichever player last registered itself as current, or a BGMNullPlayer when nothing
        /// plays. Players compare against this to decide whether Stop, Pause or Play should act.
        /// </summary>
        public static IBGMPlayer CurrentBGM { get; private set; }

        public static SEPlayer Jump { get; private set; }
        public static SEPlayer Slide { get; private set; }
        public static SEPlayer LadderClimb { get; private set; }
        public static SEPlayer PlayerDeath { get; private set; }
        public static SEPlayer Sword { get; private set; }
        public static SEPlayer Hook { get; private set; }
        public static SEPlayer Throw { get; private set; }
        public static SEPlayer DriveMagic { get; private set; }
        public static SEPlayer HiJump { get; private set; }
        public static SEPlayer StrawMan { get; private set; }
        public static SEPlayer Glider { get; private set; }
        public static SEPlayer GravityInvert { get; private set; }
        public static SEPlayer GetItem { get; private set; }
        public static SEPlayer GetHeart { get; private set; }
        public static SEPlayer GetScroll { get; private set; }
        public static SEPlayer GetFire { get; private set; }
        public static SEPlayer CannonFire { get; private set; }
        public static SEPlayer CannonHit { get; private set; }
        public static SEPlayer ShotArrow { get; private set; }
        public static SEPlayer Lancer { get; private set; }
        public static SEPlayer DragonCharge { get; private set; }
        public static SEPlayer DragonShotFire { get; private set; }
        public static SEPlayer DragonHitFire { get; private set; }
        public static SEPlayer DragonWind { get; private set; }
        public static SEPlayer DragonSpreadFire { get; private set; }
        public static SEPlayer DragonRoar { get; private set; }
        public static SEPlayer DragonRoar2 { get; private set; }
        public static SEPlayer Button { get; private set; }
        public static SEPlayer OpenWall { get; private set; }
        public static SEPlayer Damage { get; private set; }
        public static SEPlayer Slow { get; private set; }
        public static SEPlayer StageClear { get; private set; }
        public static SEPlayer Quake { get; private set; }
        public static SEPlayer WhiteOut { get; private set; }
        public static SEPlayer Collapse { get; private set; }
        public static SEPlayer UISE { get; private set; }
        public static SEPlayer UISE2 { get; private set; }
        public static SEPlayer NinjaVanish { get; private set; }
        public static SEPlayer GetTreasure { get; private set; }

        /// <summary>
        /// Copies of Volume's limits, read once when this type is initialized, so the values can
        /// also be read through Sound.
        /// </summary>
        public static readonly int BGMMaxVolume = Volume.BGMMaxVolume;
        public static readonly int SEMaxVolume = Volume.SEMaxVolume;
        public static readonly int BGMDefaultVolume = Volume.BGMDefaultVolume;
        public static readonly int SEDefaultVolume = Volume.SEDefaultVolume;

        /// <summary>
        /// The one Volume shared by both loaders and therefore by every player. Effect players read
        /// its ratio at each Play call, so a changed SEVolume applies to the next effect queued.
        /// </summary>
        private static readonly Volume volumeData = new Volume();
        /// <summary>
        /// The one queue all SEPlayers add to; Update drains it.
        /// </summary>
        private static SEManager seManager = new SEManager();

        public static void Load(ContentManager content, Context context)
        {
            // CurrentBGM must be non-null before any player starts, because a player's setup first
            // calls Sound.CurrentBGM.Stop().
            CurrentBGM = new BGMNullPlayer();
            LoadBGM(content, AllJsonLoopInfoLoader.Load(context));
            LoadSE(content);
        }

        private static void LoadBGM(ContentManager content, AllJsonLoopInfo allJsonLoopInfo)
        {
            // The private setter is reachable only through this delegate. A player passes itself
            // when it starts and a new BGMNullPlayer when it stops or pauses.
            Action<IBGMPlayer> changeCurrentBGM = player => { CurrentBGM = player; };
            BGMLoader bgmLoader = new BGMLoader(content, volumeData, changeCurrentBGM);

            Title = bgmLoader.Load("bgm/title", true);
            StageSelect = bgmLoader.Load("bgm/stageselect", true);
            TutorialStage = bgmLoader.Load("bgm/tutorialStage", true);
            Stage1 = bgmLoader.Load("bgm/stage1", true);
            Stage2 = bgmLoader.Load("bgm/stage2", true);
            Boss = bgmLoader.Load("bgm/boss", true);
            // Loaded with loops false, so MediaPlayer.IsRepeating is off while these play and they
            // end after one pass.
            Ending = bgmLoader.Load("bgm/ED", false);
            StopTimeBGM = bgmLoader.Load("bgm/StopTime", false);
        }

        private static void LoadSE(ContentManager content)
        {
            SELoader seLoader = new SELoader(content, volumeData, seManager);
            Jump = seLoader.Load("se/Jump");
            Slide = seLoader.Load("se/Slide");
            // Full default volume with pitch lowered by 0.3 on the -1 to 1 scale SoundEffect uses.
            LadderClimb = seLoader.Load("se/LadderClimb", 1f, -0.3f);
            PlayerDeath = seLoader.Load("se/PlayerDeath");
            Sword = seLoader.Load("se/Sword");
            Hook = seLoader.Load("se/Hook");
            Throw = seLoader.Load("se/Throw");
            DriveMagic = seLoader.Load("se/drive_magic");
            HiJump = seLoader.Load("se/HiJump");
            StrawMan = seLoader.Load("se/StrawMan");
            Glider = seLoader.Load("se/Glider");
            GravityInvert = seLoader.Load("se/gravityInvert");
            GetItem = seLoader.Load("se/GetItem");
            GetHeart = seLoader.Load("se/GetHeart");
            GetScroll = seLoader.Load("se/GetScroll");
            GetFire = seLoader.Load("se/GetFire");
            // Default volume 0.7 scales every CannonFire play, before the user SE ratio and the
            // crowding ratio are applied.
            CannonFire = seLoader.Load("se/SE12", 0.7f);
            CannonHit = seLoader.Load("se/CannonHit");
            ShotArrow = seLoader.Load("se/ShotArrow");
            Lancer = seLoader.Load("se/lancer1");
            DragonCharge = seLoader.Load("se/charge");
            DragonShotFire = seLoader.Load("se/ShotFire");
            DragonHitFire = seLoader.Load("se/HitFire");
            DragonWind = seLoader.Load("se/Wind");
            DragonSpreadFire = seLoader.Load("se/SpreadFire");
            DragonRoar = seLoader.Load("se/Dragon");
            DragonRoar2 = seLoader.Load("se/Dragon2");
            Button = seLoader.Load("se/Button");
            OpenWall = seLoader.Load("se/PoSE14");
            Damage = seLoader.Load("se/p1");
            Slow = seLoader.Load("se/Slow");
            StageClear = seLoader.Load("se/SE10");
            Quake = seLoader.Load("se/Quake");
            WhiteOut = seLoader.Load("se/WhiteOut");
            Collapse = seLoader.Load("se/Collapse");
            UISE = seLoader.Load("se/UI_1");
            UISE2 = seLoader.Load("se/UI_2");
            NinjaVanish = seLoader.Load("se/NinjaVanish");
            GetTreasure = seLoader.Load("se/getTreasure");
        }

        /// <summary>
        /// Writes go through Volume, which clamps them into 0..BGMMaxVolume, so reading back may
        /// give a different number than was set.
        /// </summary>
        public static int BGMVolume
        {
            get { return volumeData.BGMVolume; }
            set { volumeData.BGMVolume = value; }
        }

        /// <summary>
        /// Clamped the same way into 0..SEMaxVolume. The new level affects effects queued after the
        /// change, not ones already waiting in the queue.
        /// </summary>
        public static int SEVolume
        {
            get { return volumeData.SEVolume; }
            set { volumeData.SEVolume = value; }
        }

        /// <summary>
        /// Order per frame: push the BGM volume to MediaPlayer, play and clear every effect queued
        /// since the last call, then let the current music player run its per-frame logic, such as
        /// a range-loop seek.
        /// </summary>
        public static void Update()
        {
            UpdateBGMVolume();
            seManager.Play();
            CurrentBGM.Update();
        }

        private static void UpdateBGMVolume()
        {
            // Writes only when the ratio changed, e.g. level 7 gives 0.7f. Assigning the same
            // value every frame is avoided.
            if (MediaPlayer.Volume != volumeData.BGMVolumeRatio)
            {
                MediaPlayer.Volume = volumeData.BGMVolumeRatio;
            }
        }

        /// <summary>
        /// Stops playback directly and swaps in a null player without calling the current player's
        /// Stop. That player's saved pause position, and a range player's intro flag, are left as
        /// they were.
        /// </summary>
        public static void StopBGM()
        {
            MediaPlayer.Stop();
            CurrentBGM = new BGMNullPlayer();
        }
    }
}
