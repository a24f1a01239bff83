/*
 * Holds every texture, sprite sheet and font the game draws as static members, filled by one call
 * to Load with the game's ContentManager. Members that are properties have private setters, so
 * Load is the only place here that assigns them, and until it runs they are null. Array members
 * are public fields created at type initialization with fixed lengths, and Load's loops walk those
 * lengths, so each array's size decides how many numbered files are read. Asset names are content
 * paths without extensions, resolved by the ContentManager, which throws if one is missing and so
 * ends Load before the remaining members are set.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.mover.signboard;

namespace SharedProject1.graphics
{
    /// <summary>
    /// There is one set of assets for the whole process; Load writes into it and nothing in this
    /// class clears it.
    /// </summary>
    static class Art
    {

        #region Tileset
        public static Sprite BackgroundTileset { get; private set; }

        public static Sprite ForegroundTileset { get; private set; }


        /// <summary>
        /// Filled from the asset ItemTilesetForDraw, so the property name and the file name differ.
        /// </summary>
        public static Sprite ItemTileset { get; private set; }
        public static Sprite CastleCeilingTileset { get; private set; }
        #endregion

        #region entity 
        public static Sprite Ninja { get; private set; }
        public static Sprite NinjaSword { get; private set; }
        public static Sprite GrapplingHook { get; private set; }
        public static Sprite Shuriken { get; private set; }
        public static Sprite StrawMan { get; private set; }

        #endregion

        #region Movers
        public static Sprite Floor { get; private set; }
        public static Sprite Hook { get; private set; }
        public static Sprite Button { get; private set; }
        public static Sprite ButtonInverse { get; private set; }
        public static Sprite Door { get; private set; }
        public static Sprite Needle { get; private set; }
        public static Sprite ChainSaw { get; private set; }
        public static Sprite ChainSawOnRail { get; private set; }
        public static Sprite Archer { get; private set; }
        public static Sprite Lancer { get; private set; }
        public static Sprite Lance { get; private set; }
        public static Sprite Arrow { get; private set; }
        public static Sprite Swordsman { get; private set; }
        public static Sprite Cannon { get; private set; }
        /// <summary>
        /// Never loaded on its own: Load sets it to the very Sprite object held by Cannon.
        /// </summary>
        public static Sprite Cannon_bullet { get; private set; }
        public static Sprite ShurikenTarget { get; private set; }
        public static Sprite SwordTarget { get; private set; }

        public static Sprite Caltedor { get; private set; }
        public static Sprite Treasure { get; private set; }
        #endregion


        #region effect
        public static Sprite BossHead { get; private set; }
        public static Sprite BossHead2 { get; private set; }
        public static Sprite BossBody { get; private set; }
        public static Sprite BossBody2 { get; private set; }
        public static Sprite BossTail { get; private set; }
        public static Sprite BossTail2 { get; private set; }
        public static Sprite BossFire { get; private set; }
        public static Sprite BossFireBall { get; private set; }
        public static Sprite BossPillerOfFireRed { get; private set; }
        public static Sprite BossPillerOfFireBlue { get; private set; }
        public static Sprite BossSeaOfFire { get; private set; }

        public static Sprite BossFrontLeg { get; private set; }
        public static Sprite BossFrontLeg2 { get; private set; }
        public static Sprite BossHindLeg { get; private set; }
        public static Sprite BossHindLeg2 { get; private set; }
        public static Sprite HealRange { get; private set; }
        public static Sprite Fountain { get; private set; }

        /// <summary>
        /// Declared as a bare Texture2D rather than a Sprite, and Load stores the loaded texture as
        /// is.
        /// </summary>
        public static Texture2D SignBoard { get; private set; }
        public static Sprite StageDoor { get; private set; }
        public static Sprite DoorLight { get; private set; }
        public static Sprite GlowPlayer { get; private set; }
        public static Sprite GlowEnemy { get; private set; }
        public static Sprite Smoke { get; private set; }
        public static Sprite GlaySmoke { get; private set; }


        public static Texture2D HalfCircle { get; private set; }
        public static Texture2D VectorArrow { get; private set; }
        public static Texture2D Fukidashi { get; private set; }
        public static Texture2D BloodParticle { get; private set; }
        public static Texture2D Damage { get; private set; }

        public static Sprite JumpMagic { get; private set; }
        public static Sprite AbilityUpEffect { get; private set; }
        public static Sprite GlitterEffect { get; private set; }
        public static Texture2D StopTimeEffect { get; private set; }
        public static Texture2D BrushEffect { get; private set; }

        public static Sprite GetMPEffect { get; private set; }
        public static Texture2D Ichimatsu_shuriken { get; private set; }
        public static Texture2D Ichimatsu_scroll { get; private set; }

        public static Texture2D Cloud { get; private set; }
        #endregion effect

        #region SignImage
        /// <summary>
        /// Created inside Load and then handed the list of sign image names, so it is null until
        /// Load has run.
        /// </summary>
        public static BoardImageManager boardImageManager { get; private set; }
        #endregion SignImage

        #region UI
        public static Texture2D MousePointer { get; private set; }
        public static Texture2D ChangeButton { get; private set; }
        public static Texture2D SlowButton { get; private set; }
        public static Texture2D MenuButton { get; private set; }
        public static Texture2D MenuBackGround { get; private set; }
        public static Texture2D Menu_Setting { get; private set; }
        public static Texture2D Menu_Restart { get; private set; }
        public static Texture2D Menu_Home { get; private set; }
        public static Texture2D[] Menu_MenuButton_Icon = new Texture2D[3];
        public static Texture2D[] Menu_MenuButton_Letter = new Texture2D[3];
        /// <summary>
        /// This array and Menu_Scroll each hold 11 entries; Load fills them by index, so each
        /// length must equal the number of numbered files present in the content.
        /// </summary>
        public static Texture2D[] Menu_Heart = new Texture2D[11];
        public static Texture2D[] Menu_Scroll = new Texture2D[11];

        public static Texture2D Menu_Items { get; private set; }
        public static Texture2D Menu_Item1 { get; private set; }
        public static Texture2D Menu_Item2 { get; private set; }
        public static Texture2D Menu_Item3 { get; private set; }
        public static Texture2D Menu_Item4 { get; private set; }
        public static Texture2D Menu_ItemCursor { get; private set; }
        public static Texture2D Menu_StatusBar { get; private set; }
        public static Texture2D Menu_Disc { get; private set; }
        /// <summary>
        /// Five entries, read as Menu_Magic0 through Menu_Magic4.
        /// </summary>
        public static Texture2D[] Menu_Magic = new Texture2D[5];
        public static Texture2D[] Menu_Numbers = new Texture2D[10];
        public static Texture2D Menu_ScrollFrame { get; private set; }
        public static Texture2D Menu_Numbers_Slash { get; private set; }
        public static Texture2D Menu_ScrollCommand { get; private set; }

        public static Texture2D StartMenuBack { get; private set; }
        public static Texture2D StartMenuFront { get; private set; }
        public static Texture2D StartMenuSetting { get; private set; }
        /// <summary>
        /// Three entries; the loop in Load turns each index into a name that starts at 01 rather
        /// than 00.
        /// </summary>
        public static Texture2D[] StartMenuButtons = new Texture2D[3];

        /// <summary>
        /// Distinct from the StageDoor sprite: this texture comes from graphics/UI/StageDoor, the
        /// sprite from graphics/entity/StageDoor.
        /// </summary>
        public static Texture2D StageDoorUI { get; private set; }

        public static Texture2D ATKButton { get; private set; }
        public static Texture2D ATKButton01 { get; private set; }
        public static Texture2D ATKButton02 { get; private set; }
        public static Texture2D ATKButton03 { get; private set; }
        public static Texture2D HookButton { get; private set; }

        public static Texture2D ScrollButton { get; private set; }
        public static Texture2D ScrollPoint { get; private set; }
        public static Texture2D TestFrame { get; private set; }
        public static Texture2D ScrollPoint2 { get; private set; }
        public static Texture2D COButton { get; private set; }
        public static Texture2D SoundRoomButton { get; private set; }
        public static Texture2D NinjaUI { get; private set; }
        /// <summary>
        /// Length 4 sets how many MagicIcon_ files Load reads.
        /// </summary>
        public static Texture2D[] MagicIcon = new Texture2D[4];

        #endregion UI

        #region Clear

        /// <summary>
        /// Length 3 sets how many NumTimes files Load reads.
        /// </summary>
        public static Texture2D[] NumTimes = new Texture2D[3];

        #endregion Clear

        #region Fonts
        /// <summary>
        /// Both fonts are read from the content root, outside the graphics folders.
        /// </summary>
        public static SpriteFont Font { get; private set; }
        public static SpriteFont UIFont { get; private set; }
        #endregion

        /// <summary>
        /// Must run before any code reads these members, since each starts null and each array
        /// starts filled with null. Steps run in source order; only two depend on earlier ones:
        /// Cannon_bullet copies Cannon, and the sign names need the manager built first. Calling
        /// again reassigns every member and refills the arrays in place; ContentManager caches by
        /// asset name, so textures come back as the same instances, while the Sprite wrappers and
        /// the BoardImageManager are new objects.
        /// </summary>
        public static void Load(ContentManager content)
        {
            // Paths are relative to the ContentManager's root directory, carry no extension, and
            // must match the built content item names exactly.
            BackgroundTileset = new Sprite(content.Load<Texture2D>("graphics/tileset/BackgroundTileset"));
            ForegroundTileset = new Sprite(content.Load<Texture2D>("graphics/tileset/ForegroundTileset"));
            ItemTileset = new Sprite(content.Load<Texture2D>("graphics/tileset/ItemTilesetForDraw"));
            CastleCeilingTileset = new Sprite(content.Load<Texture2D>("graphics/tileset/CastleCeilingTileset"));

            Ninja = new Sprite(content.Load<Texture2D>("graphics/entity/ninja"));
            // The two numbers are passed straight to the Sprite constructor; entries without them
            // use its single-argument form.
            NinjaSword = new Sprite(content.Load<Texture2D>("graphics/entity/KatanaEffect"),32,16);
            Shuriken = new Sprite(content.Load<Texture2D>("graphics/entity/Shuriken"), 8, 8);
            GrapplingHook = new Sprite(content.Load<Texture2D>("graphics/entity/GrapplingHook"));
            StrawMan = new Sprite(content.Load<Texture2D>("graphics/entity/StrawMan"));
            Floor = new Sprite(content.Load<Texture2D>("graphics/entity/floor"));
            Hook = new Sprite(content.Load<Texture2D>("graphics/entity/hook"));
            Button = new Sprite(content.Load<Texture2D>("graphics/entity/button"));
            ButtonInverse = new Sprite(content.Load<Texture2D>("graphics/entity/buttoninverse"));
            Door = new Sprite(content.Load<Texture2D>("graphics/entity/door"));
            Needle = new Sprite(content.Load<Texture2D>("graphics/entity/needle"));
            ChainSaw = new Sprite(content.Load<Texture2D>("graphics/entity/ChainSaw"));
            ChainSawOnRail = new Sprite(content.Load<Texture2D>("graphics/entity/chainSawOnRail"));
            Archer = new Sprite(content.Load<Texture2D>("graphics/entity/archer"));
            Arrow = new Sprite(content.Load<Texture2D>("graphics/entity/arrow"));
            Lancer = new Sprite(content.Load<Texture2D>("graphics/entity/lancer"), 32, 32);
            Lance = new Sprite(content.Load<Texture2D>("graphics/entity/lance"), 48, 7);
            // Swordsman is read from the asset named Samurai.
            Swordsman = new Sprite(content.Load<Texture2D>("graphics/entity/Samurai"), 32, 32);
            Cannon = new Sprite(content.Load<Texture2D>("graphics/entity/cannon"));
            // Both properties now refer to one Sprite object, so the bullet is drawn from the
            // cannon's texture and any change made through one is seen through the other.
            Cannon_bullet = Cannon;
            // Each boss part has a second asset ending in 2, loaded with the same pair of numbers
            // as the first.
            BossHead = new Sprite(content.Load<Texture2D>("graphics/entity/bosshead"),80,80);
            BossHead2 = new Sprite(content.Load<Texture2D>("graphics/entity/bosshead2"), 80, 80);
            BossBody = new Sprite(content.Load<Texture2D>("graphics/entity/bossbody"),64,64);
            BossBody2 = new Sprite(content.Load<Texture2D>("graphics/entity/bossbody2"), 64, 64);
            BossTail = new Sprite(content.Load<Texture2D>("graphics/entity/bosstail"),48,48);
            BossTail2 = new Sprite(content.Load<Texture2D>("graphics/entity/bosstail2"), 48, 48);
            BossFrontLeg = new Sprite(content.Load<Texture2D>("graphics/entity/bossfrontleg"),48,48);
            BossFrontLeg2 = new Sprite(content.Load<Texture2D>("graphics/entity/bossfrontleg2"), 48, 48);
            BossHindLeg = new Sprite(content.Load<Texture2D>("graphics/entity/bosshindleg"),48,48);
            BossHindLeg2 = new Sprite(content.Load<Texture2D>("graphics/entity/bosshindleg2"), 48, 48);
            BossFire = new Sprite(content.Load<Texture2D>("graphics/entity/bossfire"), 32, 32);
            BossFireBall = new Sprite(content.Load<Texture2D>("graphics/entity/bossfireball"),32,32);
            BossPillerOfFireRed = new Sprite(content.Load<Texture2D>("graphics/entity/pilleroffirered"), 32, 64);
            BossSeaOfFire = new Sprite(content.Load<Texture2D>("graphics/entity/seaoffire"), 32, 32);
            BossPillerOfFireBlue = new Sprite(content.Load<Texture2D>("graphics/entity/pilleroffireblue"), 32, 64);
            HealRange = new Sprite(content.Load<Texture2D>("graphics/entity/healrange"),64,64);
            // Loaded directly into its Texture2D property, so no Sprite is built for the sign
            // board.
            SignBoard = content.Load<Texture2D>("graphics/entity/SignBoard");
            Fountain = new Sprite(content.Load<Texture2D>("graphics/entity/fountain"));

            // This is the entity sprite; a separate UI texture with the same file name is read
            // from graphics/UI further down.
            StageDoor = new Sprite(content.Load<Texture2D>("graphics/entity/StageDoor"),32,32);
            DoorLight = new Sprite(content.Load<Texture2D>("graphics/entity/DoorLight"),6,6);
            ShurikenTarget = new Sprite(content.Load<Texture2D>("graphics/entity/ShurikenTarget"), 16, 16);
            SwordTarget = new Sprite(content.Load<Texture2D>("graphics/entity/SwordTarget"),16,16);
            Caltedor = new Sprite(content.Load<Texture2D>("graphics/entity/caltedor"),16,16);
            Treasure = new Sprite(content.Load<Texture2D>("graphics/entity/Treasure"), 16, 16);

            GlowPlayer = new Sprite(content.Load<Texture2D>("graphics/effect/GlowPlayer"),32,32);
            GlowEnemy = new Sprite(content.Load<Texture2D>("graphics/effect/GlowEnemy"),32,32);
            Smoke = new Sprite(content.Load<Texture2D>("graphics/effect/smoke"),16,16);
            GlaySmoke = new Sprite(content.Load<Texture2D>("graphics/effect/glaysmoke"), 16, 16);
            Fukidashi = content.Load<Texture2D>("graphics/effect/Fukidashi");
            BloodParticle = content.Load<Texture2D>("graphics/effect/BloodParticle");
            Damage = content.Load<Texture2D>("graphics/effect/Damage");
            HalfCircle = content.Load<Texture2D>("graphics/effect/halfcircle");
            JumpMagic = new Sprite(content.Load<Texture2D>("graphics/effect/jumpmagic"), 16, 16);
            AbilityUpEffect = new Sprite(content.Load<Texture2D>("graphics/effect/AbilityUpEffect"),16,16);
            GlitterEffect = new Sprite(content.Load<Texture2D>("graphics/effect/glitter"),7,7);
            // StopTimeEffect reads the asset hourglass, and GetMPEffect below reads
            // GetFountainEffect, so search by file name rather than by property name.
            StopTimeEffect = content.Load<Texture2D>("graphics/effect/hourglass");
            BrushEffect = content.Load<Texture2D>("graphics/effect/Brush");
            GetMPEffect = new Sprite(content.Load<Texture2D>("graphics/effect/GetFountainEffect"),16,16);
            Cloud = content.Load<Texture2D>("graphics/effect/cloud");

            Ichimatsu_shuriken = content.Load<Texture2D>("graphics/effect/Ichimatsu_shuriken");
            Ichimatsu_scroll = content.Load<Texture2D>("graphics/effect/Ichimatsu_scroll");


            #region SignImage
            // Built with the same ContentManager passed to Load, then given each sign name in
            // turn; the calls must come after construction because every Load replaces the manager
            // with a new one.
            boardImageManager = new BoardImageManager(content);
            // Each name is passed exactly as written, one call per name, in this order.
            boardImageManager.ResistImages("!");
            boardImageManager.ResistImages("Button");
            boardImageManager.ResistImages("Castle");
            boardImageManager.ResistImages("ChangeButton");
            boardImageManager.ResistImages("ChangeButton2");
            boardImageManager.ResistImages("clap");
            boardImageManager.ResistImages("Clear");
            boardImageManager.ResistImages("FlickandJump");
            boardImageManager.ResistImages("FlickandRun");
            boardImageManager.ResistImages("FlickandSliding");
            boardImageManager.ResistImages("FlickandWallKick");
            boardImageManager.ResistImages("GrapplingHook");
            boardImageManager.ResistImages("HoldandPull");
            boardImageManager.ResistImages("Ladder");
            boardImageManager.ResistImages("memory");
            boardImageManager.ResistImages("Po");
            boardImageManager.ResistImages("Shuriken");
            boardImageManager.ResistImages("Sign_GRIDER");
            boardImageManager.ResistImages("Sign_GRAVITY_INVERT");
            boardImageManager.ResistImages("Sign_HI_JUMP");
            boardImageManager.ResistImages("Sign_STOP_TIME");
            boardImageManager.ResistImages("Sign_WOODMAN");
            boardImageManager.ResistImages("Slow");
            boardImageManager.ResistImages("Sword");
            boardImageManager.ResistImages("TapAndStop");
            boardImageManager.ResistImages("Treasure");
            #endregion SignImage


            #region UI
            #region 共通
            // Loaded first among the UI textures.
            MousePointer = content.Load<Texture2D>("graphics/UI/MousePointer");
            #endregion
            #region ゲーム内
            ChangeButton = content.Load<Texture2D>("graphics/UI/ChangeButton");
            SlowButton = content.Load<Texture2D>("graphics/UI/SlowButton");
            MenuButton = content.Load<Texture2D>("graphics/UI/MenuButton");
            MenuBackGround = content.Load<Texture2D>("graphics/UI/MenuBackGround");
            Menu_Setting = content.Load<Texture2D>("graphics/UI/MenuIcon_Setting");
            Menu_Restart = content.Load<Texture2D>("graphics/UI/MenuIcon_Restart");
            Menu_Home = content.Load<Texture2D>("graphics/UI/MenuIcon_Home");
            // The index is appended without padding, so entries 0 to 10 read Menu_Heart0 through
            // Menu_Heart10, and a file named Menu_Heart00 would not be found.
            for (int i = 0; i < Menu_Heart.Length; i++)
            {
                Menu_Heart[i] = content.Load<Texture2D>("graphics/UI/Menu_Heart" + i.ToString());
            }

            // Same scheme as the hearts: Menu_Scroll0 through Menu_Scroll10.
            for (int i = 0; i < Menu_Scroll.Length; i++)
            {
                Menu_Scroll[i] = content.Load<Texture2D>("graphics/UI/Menu_Scroll" + i.ToString());
            }
            Menu_Item1 = content.Load<Texture2D>("graphics/UI/Item_1");
            Menu_Item2 = content.Load<Texture2D>("graphics/UI/Item_2");
            Menu_Item3 = content.Load<Texture2D>("graphics/UI/Item_3");
            Menu_Item4 = content.Load<Texture2D>("graphics/UI/Item_4");
            Menu_ItemCursor = content.Load<Texture2D>("graphics/UI/ItemCursor");
            Menu_StatusBar = content.Load<Texture2D>("graphics/UI/Menu_StatusBar");
            Menu_Disc = content.Load<Texture2D>("graphics/UI/Menu_Disc");
            // Same unpadded scheme over the five-entry array.
            for(int i = 0; i < Menu_Magic.Length;i++)
            {
                Menu_Magic[i] = content.Load<Texture2D>("graphics/UI/Menu_Magic" + i.ToString());
            }
            #endregion


            #region スタート
            for (int i = 0; i < StartMenuButtons.Length; i++)
            {
                // The fixed text ends in 0 and the index is shifted by one, so 3 entries read
                // StartMenu01, StartMenu02 and StartMenu03; a tenth entry would ask for
                // StartMenu010.
                StartMenuButtons[i] = content.Load<Texture2D>("graphics/UI/StartMenu0" + (i + 1).ToString());
            }
            StartMenuBack = content.Load<Texture2D>("graphics/UI/StartMenuBack");
            StartMenuFront = content.Load<Texture2D>("graphics/UI/StartMenuFront");
            StartMenuSetting = content.Load<Texture2D>("graphics/UI/StartMenuSetting");
            StageDoorUI = content.Load<Texture2D>("graphics/UI/StageDoor");

            #endregion スタート
            // These three numbered buttons are loaded one by one rather than through an array and
            // loop.
            ATKButton01 = content.Load<Texture2D>("graphics/UI/ATKButton01");
            ATKButton02 = content.Load<Texture2D>("graphics/UI/ATKButton02");
            ATKButton03 = content.Load<Texture2D>("graphics/UI/ATKButton03");
            HookButton = content.Load<Texture2D>("graphics/UI/hookButton");
            // The asset name is ScroolButton, spelled that way in the content, and the string must
            // keep matching it.
            ScrollButton = content.Load<Texture2D>("graphics/UI/ScroolButton");
            ScrollPoint = content.Load<Texture2D>("graphics/UI/ScrollPoint");
            ScrollPoint2 = content.Load<Texture2D>("graphics/UI/ScrollPoint2");
            COButton = content.Load<Texture2D>("graphics/UI/COButton");
            SoundRoomButton = content.Load<Texture2D>("graphics/UI/SoundRoomButton");
            NinjaUI = content.Load<Texture2D>("graphics/UI/ninjaUI");
            // The files are MagicIcon_0 through MagicIcon_3, with an underscore unlike the other
            // numbered sets.
            for(int i = 0; i < MagicIcon.Length; i++)
            {
                MagicIcon[i] = content.Load<Texture2D>("graphics/UI/MagicIcon_"+i.ToString());
            }
            // The files are NumTimes0 through NumTimes2.
            for(int i = 0; i < NumTimes.Length; i++)
            {
                NumTimes[i] = content.Load<Texture2D>("graphics/UI/NumTimes" + i.ToString());
            }

            #endregion UI

            // VectorArrow is declared among the effect members but comes from the UI folder.
            VectorArrow = content.Load<Texture2D>("graphics/UI/VectorArrow");
            // Both fonts are the last assets loaded, so a missing effect or UI file leaves them
            // null as well.
            Font = content.Load<SpriteFont>("Font");
            UIFont = content.Load<SpriteFont>("UIFont");
        }
    }
}
