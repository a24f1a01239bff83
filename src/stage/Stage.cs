/*
 * Builds one playable stage from a JSON map and runs it frame by frame. Construction loads the
 * map, turns its tile and object layers into entities, and sorts each entity through AddEntity
 * into typed lists, a characters list and per-chip foreground and background grids. Each Update
 * runs effects, updates characters, vanishing walls and still needles (only time-stop-exempt ones
 * while StopsTime is set), then resolves collisions for the player, its hook and shuriken, enemies
 * and falling items against walls, vanishing walls and moving floors. Entities added during the
 * update loop are buffered and only filed afterwards, then expired ones are pruned. Draw paints
 * the visible part of the background grid, back effects, characters, the foreground grid and front
 * effects, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SharedProject1.effect;
using SharedProject1.effect.stage;
using SharedProject1.entity;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.enemy;
using SharedProject1.entity.mover.enemy.boss;
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using SharedProject1.input;
using SharedProject1.sound;
using SharedProject1.sound.bgm;
using SharedProject1.stage_event;
using SharedProject1.stage_event.boss;
using SharedProject1.ui;
using SharedProject1.util;
using Microsoft.Xna.Framework.Audio;
using Android.Content;

namespace SharedProject1.stage
{
    class Stage
    {

        /// <summary>
        /// Wall grid indexed [row][column] in chip units, Height rows of Width cells, null where
        /// there is no wall; AddEntity writes a wall into the cell given by its position divided by
        /// chipSize, so a second wall in the same cell replaces the first.
        /// </summary>
        public List<List<Wall>> walls;
        /// <summary>
        /// Holds entities passed to Add while isUpdating is true; Update files them through
        /// AddEntity after HandleCollisions and then clears the list, so new entities first collide
        /// on the next frame.
        /// </summary>
        protected List<Entity> addedEntities = new List<Entity>();
        public List<MoverFloor> moverFloors = new List<MoverFloor>();
        public List<VanishingWall> vanishingWalls = new List<VanishingWall>();
        public List<Entity> hooks = new List<Entity>();
        public List<Ladder> ladders = new List<Ladder>();
        public List<VanishingWallButton> buttons = new List<VanishingWallButton>();
        public List<Goal> goals = new List<Goal>();
        public List<StageDoor> stageDoors = new List<StageDoor>();
        public List<StageSelectWay> stageSelectWays = new List<StageSelectWay>();
        public List<Enemy> enemies = new List<Enemy>();
        /// <summary>
        /// Needles that are not MoverNeedle; they are drawn through the foreground grid and updated
        /// separately through EntitySequenceToUpdate.
        /// </summary>
        public List<Needle> stillNeedles = new List<Needle>();
        public List<FallingItem> items = new List<FallingItem>();
        public List<Fountain> fountains = new List<Fountain>();
        public readonly CharacterList characters = new CharacterList();
        public BossHead boss;
        public Player player;
        /// <summary>
        /// Pixels per map chip; a world position divided by this and truncated gives the grid cell,
        /// e.g. position (40, 20) falls in row 1, column 2.
        /// </summary>
        public readonly int chipSize = 16;
        public int frameCounter { get; private set; }
        /// <summary>
        /// Per-cell entity lists indexed [row][column], each starting with room for two entries; an
        /// entity is placed by its position at the time it is added.
        /// </summary>
        public List<List<List<Entity>>> foreground;
        public List<List<List<Entity>>> background;
        private StageEffectManager effectManager;
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int StageNumber { get; private set; }
        private readonly MapData mapData;
        /// <summary>
        /// True only while Update walks EntitySequenceToUpdate; Add checks it so entities created
        /// by updating entities do not change the characters list while it is being enumerated.
        /// </summary>
        protected bool isUpdating = false;
        /// <summary>
        /// While set, only entities accepted by UpdatesInStopTime are updated or collision-checked
        /// as movers, and every mover floor has its velocity zeroed after the update loop.
        /// </summary>
        public bool StopsTime = false;
        public bool visible = true;
        private PlaySpeedManager playSpeedManager = new PlaySpeedManager();
        public bool isExpired = false;
        /// <summary>
        /// Mirrors the last StartWorkFountains or StopWorkFountains call; it is not set by anything
        /// else in this class.
        /// </summary>
        public bool WorksFountain { get; private set; }


        /// <summary>
        /// The map file name is built from the stage number, so stage 14 reads "stage14.json".
        /// </summary>
        public Stage(int stageNo, Context context)
        {
            GameData.Instance.Load();
            mapData = MapData.Load("stage" + stageNo + ".json", context);
            Init(stageNo, mapData, context);
            //毎ステージ開始時にゲーム内のプレイヤーのキー操作を取れるようにする
            Input.NextUI = Input.UIState.Game;
            //GameUIの状態変数をリセットする
            if (Input.CurrentUI is GameUI) { ((GameUI)Input.CurrentUI).moveDirection = Vector2.Zero; }
        }


        /// <summary>
        /// Order matters here: the effect manager must exist before InitMap because AddEntity and
        /// the Dragon branch call AddEffect, and the player used for the view and BGM steps is only
        /// assigned while InitMap files entities.
        /// </summary>
        private void Init(int stageNo, MapData mapData, Context context)
        {
            GameParameter.Load(context);
            effectManager = new StageEffectManager(this);
            StageNumber = stageNo;
            Input.SetStageNum(StageNumber);
            
            GameData.Instance.Load();


            Game1.Instance.InitDrawer();
            InitMap(mapData);

            // player is set by AddEntity when the map yields a Player; a map without one leaves it
            // null and this call fails.
            View.InitPosition(player.position, player.gravityInvert);
            // A null BGM, returned for stage 300, stops whatever is playing instead of leaving the
            // previous track on.
            IBGMPlayer bgm = GetBGM();
            if (bgm != null) { bgm.Play(); }
            else { Sound.StopBGM(); }
        }
        /// <summary>
        /// Checks run in order and the first match wins, e.g. 0 or 150 gives the stage-select
        /// music, 250 the tutorial music, 5 Stage1, 20 Stage2, 26 or 27 the boss music and 300 no
        /// music; a number matching none, such as 400, throws ArgumentOutOfRangeException.
        /// </summary>
        public IBGMPlayer GetBGM()
        {
            if (StageNumber == 0 || StageNumber.IsBetween(100, 199)) { return Sound.StageSelect; }
            if (StageNumber.IsBetween(200, 299)) { return Sound.TutorialStage; }
            if (StageNumber.IsBetween(1, 13)) { return Sound.Stage1; }
            if (StageNumber.IsBetween(14, 25)) { return Sound.Stage2; }
            if (StageNumber.IsBetween(26, 27)) { return Sound.Boss; }
            if (StageNumber == 300) { return null; }
            throw new ArgumentOutOfRangeException($"想定外のステージ番号 stageNo = {StageNumber}");
        }


        /// <summary>
        /// Every grid cell is created up front so AddEntity can index any in-map cell directly;
        /// layers are then processed in map order, and a layer whose type is neither tilelayer nor
        /// objectgroup is ignored.
        /// </summary>
        private void InitMap(MapData mapData)
        {

            Width = mapData.width;
            Height = mapData.height;

            // Filling with null keeps indexing valid and lets the collision loops skip empty cells
            // with a null check.
            walls = new List<List<Wall>>(Height);
            for (int i = 0; i < Height; i++)
            {
                walls.Add(new List<Wall>(Width));
                for (int j = 0; j < Width; j++)
                {
                    walls[i].Add(null);
                }
            }


            foreground = new List<List<List<Entity>>>(Height);
            for (int i = 0; i < Height; i++)
            {
                foreground.Add(new List<List<Entity>>(Width));
                for (int j = 0; j < Width; j++)
                {
                    foreground[i].Add(new List<Entity>(2));
                }
            }

            background = new List<List<List<Entity>>>(Height);
            for (int i = 0; i < Height; i++)
            {
                background.Add(new List<List<Entity>>(Width));
                for (int j = 0; j < Width; j++)
                {
                    background[i].Add(new List<Entity>(2));
                }
            }

            foreach (Layers layer in mapData.layers)
            {
                if (layer.type == "tilelayer") { MakeTileLayerEntities(mapData, layer); }
                if (layer.type == "objectgroup") { MakeObjectLayerEntities(mapData, layer); }
            }
        }


        private void MakeTileLayerEntities(MapData mapData, Layers tileLayer)
        {
            //Mapの1layerには高さ*幅のマスがある
            //Mapの1layerを作る は ステージにそのレイヤーに含まれるブロックを全て設置する
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    // Tile data is stored row by row, so with Width 50 the tile at x 3, y 2 is
                    // data[103] and is placed at (48, 32); the factory returns null for cells that
                    // produce no entity.
                    Entity entity = EntityFactory.MakeEntity(mapData, tileLayer.data[x + y * Width], this, new Vector2(x * chipSize, y * chipSize), new Properties());
                    if (entity != null) { AddEntity(entity); }
                }
            }
        }

        /// <summary>
        /// Dispatches on the object name; any name not listed falls through to the gid-based
        /// factory at the end. Most branches shift the object's y up by one chip (16 pixels) before
        /// placing the entity.
        /// </summary>
        private void MakeObjectLayerEntities(MapData mapData, Layers objectLayer)
        {
            //Tiledのオブジェクトレイヤーに設定した四角や線の情報を持つエンティティを作る
            foreach (Objects obj in objectLayer.objects)
            {
                if (obj.name == "floor")
                {
                    // The floor and any needles riding with it are built from the same Rail, so
                    // they follow the same path.
                    var rail = new Rail(this, obj);
                    Entity entity = EntityFactory.MakeMoverFloor(this, rail);
                    if (entity != null) { AddEntity(entity); }
                    foreach (Entity needle in EntityFactory.MakeMoverNeedles(this, rail, obj.properties)) if (needle != null) { AddEntity(needle); }
                }
                else if (obj.name == "hook")
                {
                    var rail = new Rail(this, obj);
                    Entity entity = EntityFactory.MakeMoverHook(this, rail);
                    if (entity != null) { AddEntity(entity); }
                }
                else if (obj.name == "chainSaw")
                {
                    var rail = new Rail(this, obj);
                    Entity entity = EntityFactory.MakeChainSawOnRail(this, rail);
                    if (entity != null) { AddEntity(entity); }
                }
                else if (obj.name == "SignBoard")
                {
                    // Sign boards are placed one chip above the object's y, using the object's
                    // Text property.
                    var sign = new StringSignBoard(this, new Vector2(obj.x, obj.y - 16f), obj.properties.Text);
                    AddEntity(sign);
                }
                else if (obj.name == "ImageSignBoard")
                {
                    var sign = new ImageSignBoard(this, new Vector2(obj.x, obj.y - 16f), obj.properties.Image);
                    AddEntity(sign);
                }
                else if (obj.name == "BGMSignBoard")
                {
                    var sign = new BGMSignBoard(this, new Vector2(obj.x, obj.y - 16f), obj.properties.Text, obj.properties.BGM);
                    AddEntity(sign);
                }
                else if (obj.name == "Dragon")
                {
                    // Several Dragon objects can appear; only the first creates the boss and sets
                    // up events, and every object then stores its rail in boss.rails at the slot
                    // given by its Number property.
                    var rail = new Rail(this, obj);
                    if (boss == null)
                    {
                        AddEffect(new CloudEffect());
                        // The popped event decides whether the boss sequence starts fresh or
                        // resumes from a stored form event.
                        var storedEvent = EventManager.PopEvent();
                        if (StageNumber == 26)
                        {
                            boss = EntityFactory.MakeDragon(this, Vector2.Zero, true);
                            // Without a stored first-form or gust event, three events are pushed
                            // in this order for a fresh start; a stored BossFirstFormEvent is
                            // pushed back, a stored GustOfWindEvent is dropped, and either way
                            // PushPlayingEvent follows.
                            if (!(storedEvent is BossFirstFormEvent) && !(storedEvent is GustOfWindEvent))
                            {
                                EventManager.PushEvent(new ChangingBossStageEvent());
                                EventManager.PushEvent(new BossFirstFormEvent());
                                EventManager.PushEvent(new BossAppearingEvent());
                            }
                            else
                            {
                                if (!(storedEvent is GustOfWindEvent))
                                {
                                    EventManager.PushEvent(storedEvent);
                                }
                                EventManager.PushPlayingEvent();
                            }
                        }
                        else if (StageNumber == 27)
                        {
                            // The second form runs with half sprite magnification, and the view is
                            // reinitialised after the change and before the dragon is made.
                            Entity.SpriteMagnification = 0.5f;
                            View.Init(Game1.Instance.effect);
                            boss = EntityFactory.MakeDragon(this, Vector2.Zero, false);
                            // Unless a BossSecondFormEvent was stored, the ending and second-form
                            // events are pushed ahead of the playing event; a stored one is pushed
                            // back instead.
                            if (!(storedEvent is BossSecondFormEvent))
                            {
                                EventManager.PushEvent(new EndingSceneEvent());
                                EventManager.PushEvent(new BossSecondFormEvent());
                                EventManager.PushPlayingEvent();
                            }
                            else
                            {
                                EventManager.PushEvent(storedEvent);
                                EventManager.PushPlayingEvent();
                            }
                        }
                        // Runs the top event only after all pushes for this stage are done, and
                        // the boss is filed through AddEntity afterwards.
                        EventManager.PlayStackTopEvent();
                        AddEntity(boss);
                    }
                    // Only the rail numbered 0 sets the boss's starting position, taken from that
                    // rail's first vertex.
                    if (obj.properties.Number == 0) { boss.position = rail.vertex[0]; }
                    boss.rails[obj.properties.Number] = rail;
                }
                else if (obj.name == "StageDoor")
                {
                    // The door sits 8 right and 24 up from the object origin, its cleared state is
                    // read from GameData by the target StageNum, and EventList is split into one
                    // entry per line.
                    var stageDoor = new StageDoor(this, new Vector2(obj.x + 8f, obj.y - 32f + 8f), obj.properties.ItemMemoryNum, GameData.Instance.IsStageCleared[obj.properties.StageNum], obj.properties.StageNum, new List<string>(obj.properties.EventList.Split('\n')));
                    AddEntity(stageDoor);
                }
                else if (obj.name == "StageSelectWay")
                {
                    float[] v = new float[2];
                    // The Position property holds two comma-separated numbers, e.g. "120,64" gives
                    // the vector (120, 64).
                    for (int i = 0; i < 2; i++) { v[i] = float.Parse(obj.properties.Position.Split(',')[i]); }
                    // Places the way at the rectangle's centre minus half a chip, e.g. an object
                    // at (100, 40) sized 32 by 16 gives (108, 40).
                    var way = new StageSelectWay(this, new Vector2(obj.x + obj.width / 2f - 8, obj.y + obj.height / 2f - 8), new Vector2(obj.width, obj.height), obj.properties.StageNum, new Vector2(v[0], v[1]));
                    AddEntity(way);
                }                
                else if (obj.name == "StageVanishingWall")
                {
                    var entity = new StageVanishingWall(this, new Vector2(obj.x, obj.y - 16f), obj.properties.WallNum);
                    // A wall already recorded open in GameData is marked open and never filed, so
                    // it takes no part in updates, collisions or drawing.
                    if (GameData.Instance.StageDoorIsOpen[obj.properties.WallNum]) { entity.isOpen = true; }
                    else { AddEntity(entity); }

                }
                else
                {
                    Entity entity = EntityFactory.MakeEntity(mapData, obj.gid, this, new Vector2(obj.x, obj.y - 16f), obj.properties);
                    if (entity != null) { AddEntity(entity); }
                }
            }
        }


        /// <summary>
        /// Public entry for entities created at run time; during the update loop they are deferred
        /// into addedEntities instead of being filed at once.
        /// </summary>
        public void Add(Entity entity)
        {
            if (!isUpdating) { AddEntity(entity); }
            else { addedEntities.Add(entity); }
        }

        /// <summary>
        /// An entity joins at most one typed list, the first matching branch of the else-if chain,
        /// then is tested separately for the foreground grid, the characters list and the
        /// background grid, so one entity can land in several places.
        /// </summary>
        protected void AddEntity(Entity entity)
        {
            // The wall's cell comes from its position truncated by chipSize, e.g. (40, 20) goes to
            // walls[1][2].
            if (entity is Wall) { walls[(int)entity.position.Y / chipSize][(int)entity.position.X / chipSize] = entity as Wall; }
            else if (entity is MoverFloor) { moverFloors.Add(entity as MoverFloor); }
            else if (entity is VanishingWall) { vanishingWalls.Add(entity as VanishingWall); }
            else if (entity is Hook || entity is MoverHook || entity is BossHornHook) { hooks.Add(entity); }
            else if (entity is Ladder) { ladders.Add(entity as Ladder); }
            else if (entity is VanishingWallButton) { buttons.Add(entity as VanishingWallButton); }
            else if (entity is Goal) { goals.Add(entity as Goal); }
            else if (entity is Player) { player = entity as Player; }
            else if (entity is Enemy)
            {
                // Enemies are collision-checked each frame in HandleCollisions when canHitWall is
                // set.
                enemies.Add(entity as Enemy);
                if (AddsCharacterGlowEffect(entity)) { AddEffect(new CharacterGlowEffect(entity as Enemy)); }
                // A needle reaches stillNeedles only through this Enemy branch, and only when it
                // is not a MoverNeedle.
                if (entity is Needle && !(entity is MoverNeedle)) { stillNeedles.Add(entity as Needle); }
            }
            else if (entity is FallingItem) { items.Add(entity as FallingItem); }
            else if (entity is Fountain) { fountains.Add(entity as Fountain); }
            else if (entity is StageDoor) { stageDoors.Add(entity as StageDoor); }

            // The cell is fixed from the position at add time; the grids are not re-sorted when
            // entities move.
            if (IsForeground(entity)) { foreground[(int)entity.position.Y / chipSize][(int)entity.position.X / chipSize].Add(entity); }
            if (IsCharacter(entity)) { characters.Add(entity); }
            if (IsBackground(entity)) { background[(int)entity.position.Y / chipSize][(int)entity.position.X / chipSize].Add(entity); }
        }

        private static bool IsForeground(Entity entity)
        {
            // && binds tighter than ||, so this reads as Wall, or VanishingWall that is not
            // StageVanishingWall, or Needle that is not MoverNeedle, or FrontScenery.
            return entity is Wall || entity is VanishingWall && !(entity is StageVanishingWall) || entity is Needle && !(entity is MoverNeedle) || entity is FrontScenery;
        }

        private static bool IsBackground(Entity entity)
        {
            // Same precedence: Scenery, or Hook that is not MoverHook, or Goal, or Ladder.
            return entity is Scenery || entity is Hook && !(entity is MoverHook) || entity is Goal || entity is Ladder;
        }

        private static bool IsCharacter(Entity entity)
        {
            return CharacterList.IsCharacter(entity);
        }

        private static bool AddsCharacterGlowEffect(Entity entity)
        {
            // Only these three enemy types get a CharacterGlowEffect when added.
            return entity is Archer || entity is Swordsman || entity is Lancer;
        }

        /// <summary>
        /// F3 toggles the debug display before the frame runs. The steps run in a fixed order:
        /// effects, entity updates, time-stop floor freezing, collisions, filing deferred entities,
        /// pruning, then the frame counter and play-speed update.
        /// </summary>
        public void Update()
        {
            if (Input.WasKeyPressed(Keys.F3)) { Game1.DisplaysDebug = !Game1.DisplaysDebug; }
            AddDebugMessage();


            isUpdating = true;
            effectManager.Update();
            foreach (Entity entity in EntitySequenceToUpdate())
            {
                // During a time stop, entities not accepted by UpdatesInStopTime are skipped
                // entirely for this frame.
                if (!StopsTime || UpdatesInStopTime(entity)) { entity.Update(); }
            }
            isUpdating = false;
            // Zeroing floor velocity makes the floor collision pass below treat every floor as
            // stationary while time is stopped.
            if (StopsTime) { foreach (MoverFloor floor in moverFloors) { floor.velocity = Vector2.Zero; } }

            HandleCollisions();
            foreach (Entity entity in addedEntities) { AddEntity(entity); }
            addedEntities.Clear();
            RemoveExpiredEntities();
            frameCounter++;
            playSpeedManager.Update(player);
        }

        /// <summary>
        /// Buttons, enemies and items are pruned by isExpired, characters by their own list, and
        /// vanishing walls once isOpen; walls, the grids, hooks, ladders, goals, fountains and
        /// stillNeedles are not pruned here.
        /// </summary>
        private void RemoveExpiredEntities()
        {
            buttons.RemoveAll(x => x.isExpired);
            enemies.RemoveAll(x => x.isExpired);
            items.RemoveAll(x => x.isExpired);
            characters.RemoveExpiredCharacters();
            vanishingWalls.RemoveAll(x => x.isOpen);
        }
        /// <summary>
        /// Delegates to the play-speed manager, which Update feeds the player every frame.
        /// </summary>
        public void StartAfterDamageSlow()
        {
            playSpeedManager.StartAfterDamageSlow();
        }
        public void BeginStopTimeEvent()
        {
            playSpeedManager.IsTimeStopEventNow = true;
        }

        public void EndStopTimeEvent()
        {
            playSpeedManager.IsTimeStopEventNow = false;
        }

        /// <summary>
        /// The entity types that keep moving and colliding while StopsTime is set: the player,
        /// needles, chainsaws, buttons and the ninja's sword, shuriken and grappling hook.
        /// </summary>
        private static bool UpdatesInStopTime(Entity entity)
        {
            return
                entity is Player
              || entity is Needle || entity is MoverNeedle
              || entity is ChainSawOnWall || entity is ChainSawOnRail
              || entity is VanishingWallButton
              || entity is NinjaSword || entity is Shuriken || entity is GrapplingHook;
        }

        /// <summary>
        /// Sets the flag and starts every fountain collected by AddEntity.
        /// </summary>
        public void StartWorkFountains()
        {
            WorksFountain = true;
            foreach (Fountain fountain in fountains) { fountain.StartWork(); }
        }

        public void StopWorkFountains()
        {
            WorksFountain = false;
            foreach (Fountain fountain in fountains) { fountain.StopWork(); }
        }

        public void AddEffect(StageEffect effect)
        {
            effectManager.Add(effect);
        }

        private void AddDebugMessage()
        {

        }


        private IEnumerable<Entity> EntitySequence()
        {
            foreach (Entity entity in ToSequence(foreground)) { yield return entity; }
            foreach (Entity entity in characters) { yield return entity; }
            foreach (Entity entity in ToSequence(background)) { yield return entity; }

        }

        /// <summary>
        /// Yields characters first, then vanishing walls except StageVanishingWall, then still
        /// needles; the sequence is lazy, which is why Add must defer while isUpdating is true.
        /// </summary>
        private IEnumerable<Entity> EntitySequenceToUpdate()
        {

            foreach (Entity entity in characters) { yield return entity; }
            foreach (VanishingWall wall in vanishingWalls.Where(e => !(e is StageVanishingWall))) { yield return wall; }
            foreach (Needle needle in stillNeedles) { yield return needle; }

        }
        /// <summary>
        /// Walks rows top to bottom, then columns left to right, then each cell's entries in
        /// insertion order.
        /// </summary>
        private static IEnumerable<Entity> ToSequence(List<List<List<Entity>>> entities)
        {
            for (int i = 0; i < entities.Count; i++)
            {
                for (int j = 0; j < entities[i].Count; j++)
                {
                    for (int k = 0; k < entities[i][j].Count; k++)
                    {
                        yield return entities[i][j][k];
                    }
                }
            }
        }

        /// <summary>
        /// All player contact flags are cleared first, so they reflect only this frame's contacts.
        /// Walls are checked only in cells under the player's box plus one cell of margin, e.g. a
        /// 16 by 16 player at (40, 40) gives start (2, 2) and end (4, 4), checking rows 2 to 3 and
        /// columns 2 to 3.
        /// </summary>
        private void HandleCollisions()
        {
            player.canLeftWallkick = false;
            player.canRightWallkick = false;
            player.landing = false;
            player.hitHead = false;
            player.hitLadder = false;
            player.hitGoal = false;
            player.landVelocity = Vector2.Zero;

            Vector2 start = (player.position - player.Size / 2f) / chipSize;
            Vector2 end = (player.position + player.Size / 2f) / chipSize + Vector2.One;
            for (int i = (int)start.Y; i < end.Y; i++)
            {
                // Cells outside the map are skipped, so a player partly off the map does not index
                // out of range.
                if (i < 0 || i >= Height) { continue; }
                for (int j = (int)start.X; j < end.X; j++)
                {
                    if (j < 0 || j >= Width) { continue; }
                    if (walls[i][j] == null) { continue; }
                    if (Collision.on(player, walls[i][j])) { EliminateSinking(player, walls[i][j]); }
                }
            }
            foreach (VanishingWall wall in vanishingWalls)
            {
                if (Collision.on(player, wall)) { EliminateSinking(player, wall); }
            }

            // Velocity is zeroed before the moving-floor pass so that pass works from the
            // wall-corrected velocity.
            if (player.hitHead || player.landing) { player.velocity.Y = 0; }
            if (player.canLeftWallkick || player.canRightWallkick) { player.velocity.X = 0; }

            foreach (MoverFloor floor in moverFloors)
            {
                // Floor contacts use the player's own velocity plus its sliding velocity, unlike
                // other movers, which pass only their own velocity.
                if (Collision.on(player, floor)) { EliminateSinkingForMoverFloor(player, player.velocity + player.SlidingVelocity, floor); }
            }

            foreach (Ladder ladder in ladders)
            {
                if (Collision.on(player, ladder))
                {
                    player.hitLadder = true;
                    // A climbing player is pulled a tenth of the horizontal gap toward the ladder
                    // each frame, e.g. a 20-pixel gap closes by 2.
                    if (player.climbingLadder) { player.position.X += (ladder.position.X - player.position.X) / 10; }
                }
            }

            //反転している状態ならば
            //プレイヤーのゲーム内の向きに対し上下左右を逆にしているイメージで、上下左右を反転させている
            //プレイヤーの操作法については何も反転しない
            if (player.gravityInvert)
            {
                // The swap happens after all wall, floor and ladder contacts, so every later
                // reader of these flags this frame sees the inverted meaning; the temporaries keep
                // the original left and head values.
                bool canLeftWallkick = player.canLeftWallkick;
                bool hitHead = player.hitHead;
                player.canLeftWallkick = player.canRightWallkick;
                player.hitHead = player.landing;
                player.canRightWallkick = canLeftWallkick;
                player.landing = hitHead;
            }

            if (player.hook != null)
            {
                // The hook's wall probe collides with terrain only while the hook is flying out,
                // not while it returns.
                if (!player.hook.backToNinja) { HandleMoverCollisions(player.hook.forWall); }
                //飛んで行っている途中のフックの戻る要求を処理する
                //戻るのは
                // フックが壁に飛び移る場合
                //フックが飛んで行っているときに上下左右に壁がある場合
                //なのでフックが敵に当たっているかどうかを気にする必要はない
                //フックのbackToNinjaが trueなら,その条件で フックは 切り離され要求があると判定して、
                //プレイヤーは カギ縄を手元に戻す
                if (player.hook.HookedEntity == null && (player.hook.forWall.hitHead || player.hook.forWall.canLeftWallkick || player.hook.forWall.canRightWallkick || player.hook.forWall.landing)) { player.hook.backToNinja = true; }
                else if (player.hook.HookedEntity == null)
                {
                    // Every overlapping hook is assigned in turn, so when several overlap, the
                    // last one in the hooks list is kept.
                    foreach (var hook in hooks)
                    {
                        if (Collision.on(player.hook, hook)) { player.hook.HookedEntity = hook; }
                    }
                }
            }
            // The shuriken is resolved against terrain like any other mover.
            if (player.shuriken != null) { HandleMoverCollisions(player.shuriken); }

            foreach (Goal goal in goals)
            {
                if (Collision.on(player, goal)) { player.hitGoal = true; }
            }

            // Only enemies and items with canHitWall are pushed out of terrain; others pass
            // through walls.
            foreach (Enemy enemy in enemies)
            {
                if (enemy.canHitWall) { HandleMoverCollisions(enemy); }
            }
            foreach (FallingItem item in items)
            {
                if (item.canHitWall) { HandleMoverCollisions(item); }
            }
        }



        /// <summary>
        /// Same wall, vanishing-wall and floor pass as for the player, but without ladders, goals,
        /// sliding velocity or gravity inversion. During a time stop, movers not exempt return
        /// early and keep last frame's contact flags.
        /// </summary>
        private void HandleMoverCollisions(Mover mover)
        {
            if (StopsTime && !UpdatesInStopTime(mover)) { return; }

            mover.canLeftWallkick = false;
            mover.canRightWallkick = false;
            mover.landing = false;
            mover.hitHead = false;
            mover.hitLadder = false;
            mover.hitGoal = false;
            mover.landVelocity = Vector2.Zero;

            Vector2 start = (mover.position - mover.Size / 2f) / chipSize;
            Vector2 end = (mover.position + mover.Size / 2f) / chipSize + Vector2.One;
            for (int i = (int)start.Y; i < end.Y; i++)
            {
                if (i < 0 || i >= Height) { continue; }
                for (int j = (int)start.X; j < end.X; j++)
                {
                    if (j < 0 || j >= Width) { continue; }
                    if (walls[i][j] == null) { continue; }
                    if (Collision.on(mover, walls[i][j])) { EliminateSinking(mover, walls[i][j]); }
                }
            }
            foreach (var wall in vanishingWalls)
            {
                if (Collision.on(mover, wall)) { EliminateSinking(mover, wall); }
            }

            //頭を打ったり着地したりして上下方向にめり込みを解消するとき、横方向に転がってゆくのを防ぐ
            if (mover.hitHead || mover.landing) { mover.velocity.Y = 0; }
            //壁キックしたり壁にくっつくとき、横方向に壁の下や上に潜り込んでいくのを防ぐ
            if (mover.canLeftWallkick || mover.canRightWallkick) { mover.velocity.X = 0; }

            foreach (MoverFloor floor in moverFloors)
            {
                if (Collision.on(mover, floor)) { EliminateSinkingForMoverFloor(mover, mover.velocity, floor); }
            }

        }

        /// <summary>
        /// Each side is detected by a probe line against the entity's body, gated by the direction
        /// of motion: foot only when not rising, head only when not falling, right only when not
        /// moving left, left only when not moving right. Several sides can trigger at once, and
        /// flags are OR-ed so contacts from earlier entities this frame persist.
        /// </summary>
        private void EliminateSinking(Mover mover, Entity entity)
        {
            // Always true, so a detected side always sets its flag.
            bool knockBack = true;
            var left = false;
            var right = false;
            var head = false;
            var foot = false;
            if (Collision.on(mover.FootLine(mover.velocity.X), entity.Body) && mover.velocity.Y >= 0)
            {
                mover.landing |= knockBack;
                foot = true;
            }
            if (Collision.on(mover.HeadLine(mover.velocity.X), entity.Body) && mover.velocity.Y <= 0)
            {
                mover.hitHead |= knockBack;
                head = true;
            }
            if (Collision.on(mover.RightLine(mover.velocity.Y), entity.Body) && mover.velocity.X >= 0)
            {
                mover.canRightWallkick |= knockBack;
                right = true;
            }
            if (Collision.on(mover.LeftLine(mover.velocity.Y), entity.Body) && mover.velocity.X <= 0)
            {
                mover.canLeftWallkick |= knockBack;
                left = true;
            }
            if (foot)
            {
                // Moves the mover so its foot line ends at the entity's head line plus one, e.g.
                // foot 105 against head 96 shifts the mover up 8 to foot 97.
                mover.position.Y -= mover.FootLine().start.Y - entity.HeadLine().start.Y - 1;

            }
            if (head)
            {
                // Places the head line one above the entity's foot line, e.g. head 90 against foot
                // 96 moves the mover down 5 to 95.
                mover.position.Y -= mover.HeadLine().start.Y - entity.FootLine().start.Y + 1;
            }
            if (right)
            {
                // Places the right line at the entity's left line plus one; the left case places
                // the left line at the entity's right line minus one.
                mover.position.X -= mover.RightLine().start.X - entity.LeftLine().start.X - 1;
            }
            if (left)
            {
                mover.position.X -= mover.LeftLine().start.X - entity.RightLine().start.X + 1;
            }
        }
        /// <summary>
        /// Same side tests as EliminateSinking, but on velocity relative to the floor, so a mover
        /// falling at 3 onto a floor rising at 1 is approaching at 4 and lands. Vertical contact
        /// copies the floor velocity into landVelocity and velocity.Y so the mover rides along;
        /// side contact copies the floor's horizontal velocity.
        /// </summary>
        private void EliminateSinkingForMoverFloor(Mover mover, Vector2 velocity, MoverFloor floor)
        {
            bool knockBack = true;// 当たった 方向にはぶつかっているとみなしたものに反発するものかどうか
            var left = false;
            var right = false;
            var head = false;
            var foot = false;
            if (Collision.on(mover.FootLine(velocity.X - floor.velocity.X), floor.Body) && velocity.Y >= floor.velocity.Y)
            {
                mover.landing |= knockBack;
                foot = true;
            }
            if (Collision.on(mover.HeadLine(velocity.X - floor.velocity.X), floor.Body) && velocity.Y <= floor.velocity.Y)
            {
                mover.hitHead |= knockBack;
                head = true;
            }
            if (Collision.on(mover.RightLine(velocity.Y - floor.velocity.Y), floor.Body) && velocity.X >= floor.velocity.X)
            {
                mover.canRightWallkick |= knockBack;
                right = true;
            }
            if (Collision.on(mover.LeftLine(velocity.Y - floor.velocity.Y), floor.Body) && velocity.X <= floor.velocity.X)
            {
                mover.canLeftWallkick |= knockBack;
                left = true;
            }
            if (foot)
            {
                mover.landVelocity = floor.velocity;
                mover.velocity.Y = floor.velocity.Y;
                mover.position.Y -= mover.FootLine().start.Y - floor.HeadLine().start.Y - 1;

            }
            if (head)
            {
                mover.landVelocity = floor.velocity;
                mover.velocity.Y = floor.velocity.Y;
                mover.position.Y -= mover.HeadLine().start.Y - floor.FootLine().start.Y + 1;
            }
            if (right)
            {
                mover.velocity.X = floor.velocity.X;

                mover.position.X -= mover.RightLine().start.X - floor.LeftLine().start.X - 1;
            }
            if (left)
            {
                mover.velocity.X = floor.velocity.X;

                mover.position.X -= mover.LeftLine().start.X - floor.RightLine().start.X + 1;
            }
        }

        /// <summary>
        /// Painted back to front: background grid, back effects, characters, foreground grid, front
        /// effects; nothing is drawn while visible is false.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (!visible) { return; }
            DrawTileLayer(spriteBatch, background);
            effectManager.DrawBackEffect(spriteBatch);
            characters.Draw(spriteBatch);
            DrawTileLayer(spriteBatch, foreground);
            effectManager.DrawFrontEffect(spriteBatch);
        }

        /// <summary>
        /// Converts the screen area around the view into chip coordinates, with one extra chip on
        /// the bottom-right for partly visible cells. With the view at (320, 240), a 640 by 480
        /// screen and total magnification 2, the corners are (10, 7.5) and (31, 23.5).
        /// </summary>
        public Box ScreenRegionChipCoord()
        {
            Vector2 pos = View.GetViewPosition();
            float f = Entity.MAGNIFICATION * Entity.SpriteMagnification;
            Vector2 topLeft = (pos - Game1.ScreenSize / 2f / f) / chipSize;
            Vector2 bottomRight = (pos + Game1.ScreenSize / 2f / f) / chipSize + Vector2.One;
            return new Box(topLeft, bottomRight);
        }
        /// <summary>
        /// Same area as ScreenRegionChipCoord in world pixels, without the extra chip, e.g. (160,
        /// 120) to (480, 360) for the example there.
        /// </summary>
        public Box ScreenRegionWorldCoord()
        {
            Vector2 pos = View.GetViewPosition();
            float f = Entity.MAGNIFICATION * Entity.SpriteMagnification;
            Vector2 topLeft = pos - Game1.ScreenSize / 2f / f;
            Vector2 bottomRight = pos + Game1.ScreenSize / 2f / f;
            return new Box(topLeft, bottomRight);
        }


        /// <summary>
        /// Draws only cells inside the screen box, truncating its top-left to whole chips and
        /// skipping rows and columns outside the map.
        /// </summary>
        private void DrawTileLayer(SpriteBatch spriteBatch, List<List<List<Entity>>> layer)
        {
            Box box = ScreenRegionChipCoord();
            for (int i = (int)box.top; i < box.bottom; i++)
            {
                if (i < 0 || i >= Height) { continue; }
                for (int j = (int)box.left; j < box.right; j++)
                {
                    if (j < 0 || j >= Width) { continue; }
                    if (layer[i][j] == null) { continue; }
                    layer[i][j].ForEach(e => e.Draw(spriteBatch));
                }
            }
        }

    }
}
