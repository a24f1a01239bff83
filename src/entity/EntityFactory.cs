/*
 * Turns tile IDs read from map data into game entities. MakeEntity finds the tileset whose global
 * ID range holds the ID and converts it to a tileset-local ID. It then dispatches by tileset name
 * to a builder, which maps the local ID through a static table to an EntityType. Where a type
 * needs it, a second table supplies a button, needle or cannon direction index. Item tiles are
 * decoded from their column and row instead, and separate public methods build rail-driven
 * entities and the boss head straight from a Rail or a position.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.enemy;
using SharedProject1.entity.mover.enemy.boss;
using SharedProject1.entity.mover.player;
using SharedProject1.graphics;
using SharedProject1.stage;
using SharedProject1.util;

namespace SharedProject1.entity
{
    internal partial class EntityFactory
    {
        /// <summary>
        /// Categories that the lookup tables below map tile IDs to; each builder switches on these
        /// to choose which entity class to construct.
        /// </summary>
        private enum EntityType
        {
            Scenery, FrontScenery, Ladder, Hook, Wall, Goal,
            VanishingWallButton, VanishingWallButtonInverse, VanishingWall,
            Scroll, Weapon, NeedleStrong, NeedleWeak,
            ChainSaw, Player, Cannon, Samurai, EnemyNinja, Yumihei, Yarihei,
            SignBoard, Fountain, Boss, ShurikenTarget, SwordTarget
        }

        /// <summary>
        /// Local background-tileset IDs mapped to Scenery, Ladder, Hook or Goal.
        /// MakeBackgroundEntity indexes this table directly, so a tile ID missing from it throws
        /// KeyNotFoundException rather than producing null.
        /// </summary>
        private static readonly Dictionary<int, EntityType> toBackgroundEntityType =
            new Dictionary<int, EntityType>
            {
                {0, EntityType.Scenery}, {1, EntityType.Goal}, {2, EntityType.Scenery},
                {9, EntityType.Scenery}, {10, EntityType.Goal}, {11, EntityType.Scenery},
                {18, EntityType.Scenery}, {19, EntityType.Scenery}, {20, EntityType.Scenery},
                {27, EntityType.Scenery}, {28, EntityType.Scenery}, {29, EntityType.Scenery},
                {36, EntityType.Scenery}, {37, EntityType.Scenery}, {38, EntityType.Scenery},
                {45, EntityType.Scenery}, {46, EntityType.Scenery}, {47, EntityType.Scenery},
                {55, EntityType.Scenery}, {56, EntityType.Scenery}, {57, EntityType.Scenery},
                {61, EntityType.Scenery}, {62, EntityType.Scenery}, {64, EntityType.Scenery},
                {70, EntityType.Scenery}, {72, EntityType.Scenery}, {73, EntityType.Scenery}, {74, EntityType.Scenery},
                {81, EntityType.Scenery}, {82, EntityType.Scenery}, {83, EntityType.Scenery},
                {90, EntityType.Scenery}, {91, EntityType.Scenery}, {92, EntityType.Scenery},
                {58, EntityType.Scenery}, {59, EntityType.Scenery}, {60, EntityType.Scenery},
                {67, EntityType.Scenery}, {68, EntityType.Scenery}, {69, EntityType.Scenery},
                {76, EntityType.Scenery}, {77, EntityType.Scenery}, {78, EntityType.Scenery},
                {3, EntityType.Ladder}, {4, EntityType.Ladder}, {5, EntityType.Ladder},
                {12, EntityType.Ladder}, {13, EntityType.Ladder}, {14, EntityType.Ladder},
                {21, EntityType.Ladder}, {22, EntityType.Ladder}, {23, EntityType.Ladder},
                {30, EntityType.Ladder}, {31, EntityType.Ladder}, {32, EntityType.Ladder},
                {39, EntityType.Ladder}, {40, EntityType.Ladder}, {41, EntityType.Ladder},
                {48, EntityType.Ladder}, {49, EntityType.Ladder}, {50, EntityType.Ladder},
                {6, EntityType.Hook}, {7, EntityType.Hook}, {8, EntityType.Hook},
                {15, EntityType.Hook}, {16, EntityType.Hook}, {17, EntityType.Hook},
                {24, EntityType.Hook}, {25, EntityType.Hook}, {26, EntityType.Hook},
                {33, EntityType.Hook}, {34, EntityType.Hook}, {35, EntityType.Hook},
                {42, EntityType.Hook}, {43, EntityType.Hook}, {44, EntityType.Hook},
                {51, EntityType.Hook}, {52, EntityType.Hook}, {53, EntityType.Hook},
                {54, EntityType.Goal}                    
            };

        /// <summary>
        /// Local foreground-tileset IDs mapped to walls, needles and vanishing-wall parts. Every ID
        /// mapped here to a needle, button or vanishing-wall type must also be a key in the
        /// matching table below (toNeedleStrongId, toNeedleWeakId, toButtonId or
        /// toVanishingButtonId), because MakeForegroundEntity looks it up there next.
        /// </summary>
        private static readonly Dictionary<int, EntityType> toForegroundEntityType =
            new Dictionary<int, EntityType>
            {
                {0,  EntityType.Wall}, {1,  EntityType.Wall}, {2,  EntityType.Wall},
                {3,  EntityType.Wall}, {4,  EntityType.Wall}, {5,  EntityType.Wall},
                {6,  EntityType.Wall}, {7,  EntityType.Wall}, {8,  EntityType.Wall},
                {9,  EntityType.Wall}, {10, EntityType.Wall}, {11, EntityType.Wall},
                {12, EntityType.Wall}, {13, EntityType.Wall}, {14, EntityType.Wall},
                {15, EntityType.Wall}, {16, EntityType.Wall}, {17, EntityType.Wall},
                {18, EntityType.Wall}, {19, EntityType.Wall}, {20, EntityType.Wall},
                {21, EntityType.Wall}, {22, EntityType.Wall}, {23, EntityType.Wall},
                {24, EntityType.Wall}, {25, EntityType.Wall}, {26, EntityType.Wall},
                {33, EntityType.Wall}, {72, EntityType.Wall}, {73, EntityType.Wall},
                {74, EntityType.Wall}, {75, EntityType.Wall}, {76, EntityType.Wall},
                {77, EntityType.Wall}, {81, EntityType.Wall}, {82, EntityType.Wall},
                {83, EntityType.Wall}, {84, EntityType.Wall}, {85, EntityType.Wall},
                {86, EntityType.Wall}, {87, EntityType.Wall}, {90, EntityType.Wall},
                {91, EntityType.Wall}, {92, EntityType.Wall}, {93, EntityType.Wall},
                {94, EntityType.Wall}, {95, EntityType.Wall}, {96, EntityType.Wall},
                {99, EntityType.Wall}, {100, EntityType.Wall}, {101, EntityType.Wall},
                {102, EntityType.Wall}, {103, EntityType.Wall}, {104, EntityType.Wall},
                {105, EntityType.Wall}, {108, EntityType.Wall}, {109, EntityType.Wall},
                {110, EntityType.Wall}, {111, EntityType.Wall}, {112, EntityType.Wall},
                {113, EntityType.Wall}, {114, EntityType.Wall}, {117, EntityType.Wall},
                {118, EntityType.Wall}, {119, EntityType.Wall}, {120, EntityType.Wall},
                {121, EntityType.Wall}, {122, EntityType.Wall}, {123, EntityType.Wall},
                {127, EntityType.Wall}, {128, EntityType.Wall}, {129, EntityType.Wall},
                {130, EntityType.Wall}, {131, EntityType.Wall}, {132, EntityType.Wall},
                
                {79, EntityType.Wall}, {80, EntityType.Wall}, {88, EntityType.Wall}, {89, EntityType.Wall},
                
                {38, EntityType.NeedleStrong},
                {46, EntityType.NeedleStrong},
                {36, EntityType.NeedleStrong},
                {28, EntityType.NeedleStrong},
                
                {41, EntityType.NeedleWeak},
                {49, EntityType.NeedleWeak},
                {39, EntityType.NeedleWeak},
                {31, EntityType.NeedleWeak},
                
                {54, EntityType.VanishingWallButton}, {55, EntityType.VanishingWallButton}, {56, EntityType.VanishingWallButton},
                {57, EntityType.VanishingWallButton}, {58, EntityType.VanishingWallButton}, {59, EntityType.VanishingWallButton},
                {63, EntityType.VanishingWall}, {64, EntityType.VanishingWall}, {65, EntityType.VanishingWall},
                {66, EntityType.VanishingWall}, {67, EntityType.VanishingWall}, {68, EntityType.VanishingWall},
                {135, EntityType.VanishingWallButtonInverse}, {136, EntityType.VanishingWallButtonInverse}, {137, EntityType.VanishingWallButtonInverse},
                {138, EntityType.VanishingWallButtonInverse}, {139, EntityType.VanishingWallButtonInverse}, {140, EntityType.VanishingWallButtonInverse},             
            };


        /// <summary>
        /// Player/enemy tileset IDs mapped to entity types. Twenty IDs map to Cannon; for those,
        /// the direction comes from toCannonDirId and the gid from calcCannonGid, so a Cannon ID
        /// added here also needs an entry in toCannonDirId.
        /// </summary>
        private static readonly Dictionary<int, EntityType> toPlayerEnemyEntityType =
            new Dictionary<int, EntityType>
            {
                {0,  EntityType.Player},
                {1,  EntityType.SignBoard},
                {2,  EntityType.Fountain},
                
                {15, EntityType.ChainSaw},
                
                {24, EntityType.SwordTarget},
                {25, EntityType.ShurikenTarget},
                {9,  EntityType.Cannon}, {18, EntityType.Cannon}, {19, EntityType.Cannon}, {20, EntityType.Cannon},
                {11, EntityType.Cannon}, {14, EntityType.Cannon},
                {13, EntityType.Cannon}, {22, EntityType.Cannon}, {31, EntityType.Cannon}, {32, EntityType.Cannon},
                {59, EntityType.Cannon}, {50, EntityType.Cannon}, {49, EntityType.Cannon}, {48, EntityType.Cannon},
                {57, EntityType.Cannon}, {54, EntityType.Cannon}, {55, EntityType.Cannon},
                {46, EntityType.Cannon}, {37, EntityType.Cannon}, {36, EntityType.Cannon},
                
                {63, EntityType.Samurai},
                {64, EntityType.EnemyNinja},
                {65, EntityType.Yumihei},
                {66, EntityType.Yarihei},
                {67, EntityType.Boss}
            };

        /// <summary>
        /// Gives each button tile the ID passed to VanishingWallButton. Normal buttons (54 to 59)
        /// and inverse buttons (135 to 140) share IDs 1 to 6, so tiles 54 and 135 both yield 1.
        /// This is the same 1 to 6 range that toVanishingButtonId assigns to vanishing-wall tiles.
        /// </summary>
        private static readonly Dictionary<int, int> toButtonId =
            new Dictionary<int, int>
            {
                {54, 1}, {55, 2}, {56, 3}, {57, 4}, {58, 5}, {59, 6},            
                {135, 1}, {136, 2}, {137, 3},
                {138, 4}, {139, 5}, {140, 6}                                   
            };

        /// <summary>
        /// Maps the six vanishing-wall tiles, 63 to 68, in order to IDs 1 to 6 for the
        /// VanishingWall constructor.
        /// </summary>
        private static readonly Dictionary<int, int> toVanishingButtonId =
            new Dictionary<int, int>
            {
                {63, 1}, {64, 2}, {65, 3}, {66, 4}, {67, 5}, {68, 6}
            };

        /// <summary>
        /// Maps each strong-needle tile to an index from 0 to 3 that is passed to Needle with
        /// Needle.Type.Strong. The weak-needle table below uses the same 0 to 3 range.
        /// </summary>
        private static readonly Dictionary<int, int> toNeedleStrongId =
            new Dictionary<int, int>
            {
                {38, 0}, {46, 1}, {36, 2}, {28, 3}
            };

        private static readonly Dictionary<int, int> toNeedleWeakId =
            new Dictionary<int, int>
            {
                {41, 0}, {49, 1}, {39, 2}, {31, 3}
            };


        /// <summary>
        /// Maps each cannon tile to a direction index from 0 to 7 for the Cannon constructor. Its
        /// 20 keys match the 20 Cannon IDs in toPlayerEnemyEntityType, which MakePlayerEnemy relies
        /// on when it indexes this table.
        /// </summary>
        private static readonly Dictionary<int, int> toCannonDirId =
            new Dictionary<int, int>
            {
                {9, 6},  {18, 5}, {19, 4}, {20, 3}, {11, 2}, {14, 0},
                {13, 7}, {22, 6}, {31, 5}, {32, 4}, {59, 2}, {50, 1}, {49, 0},
                {48, 7}, {57, 6}, {54, 4}, {55, 3}, {46, 2}, {37, 1}, {36, 0}
            };


        /// <summary>
        /// Castle-ceiling tiles split into back scenery, front scenery and walls.
        /// MakeCastleCeilingEntity passes true as an extra constructor argument for all three
        /// kinds.
        /// </summary>
        private static readonly Dictionary<int, EntityType> toCastleCeilingType =
            new Dictionary<int, EntityType>
            {
                {0,  EntityType.Scenery},
                {1,  EntityType.Scenery},
                {3,  EntityType.Scenery},
                {4,  EntityType.Scenery},
                {13, EntityType.Scenery},
                {14, EntityType.Scenery},
                {16, EntityType.Scenery},
                {17, EntityType.Scenery},
                {20, EntityType.FrontScenery},
                {23, EntityType.FrontScenery},
                {26, EntityType.Scenery},
                {30, EntityType.Scenery},
                {31, EntityType.FrontScenery}, {32, EntityType.FrontScenery}, {33, EntityType.FrontScenery},
                {36, EntityType.FrontScenery}, {37, EntityType.FrontScenery}, {38, EntityType.FrontScenery},
                {41, EntityType.FrontScenery},
                {8, EntityType.Wall}, {9, EntityType.Wall},
                {21, EntityType.Wall}, {22, EntityType.Wall},
                {27, EntityType.Wall}, {28, EntityType.Wall}, {29, EntityType.Wall},
                {34, EntityType.Wall}, {35, EntityType.Wall},
                {40, EntityType.Wall},
                {42, EntityType.Wall}
                                                
            };

        /// <summary>
        /// Scans the tilesets in list order and returns the first whose half-open range [firstgid,
        /// firstgid + tilecount) contains id. For example, a set with firstgid 1 and tilecount 99
        /// covers IDs 1 to 99, so ID 100 falls through to the next set. Returns null when no range
        /// matches.
        /// </summary>
        private static TileSet ToTileSet(MapData mapData, int id)
        {
            foreach (TileSet t in mapData.tilesets)
            {
                if (t.firstgid <= id && id < t.firstgid + t.tilecount)
                    return t;
            }
            return null;
        }

        /// <summary>
        /// Builds the entity for one map cell from its global tile ID. It yields no entity for ID
        /// 0, and it returns null for a tileset name that no case below handles.
        /// </summary>
        public static Entity MakeEntity(MapData mapData, int id, Stage stage, Vector2 position, Properties properties)
        {
            if (id == 0)
                return null;
            TileSet tileSet = ToTileSet(mapData, id);

            // All tables below are keyed by tileset-local IDs. With firstgid 100, for example,
            // global ID 105 becomes local ID 5.
            int tileId = id - tileSet.firstgid;
            // The tileset's name chooses the builder. The switch compares strings exactly and
            // case-sensitively, so a tileset with any other name produces null.
            switch (tileSet.name)
            {
                case "BackgroundTileset":
                    return MakeBackgroundEntity(tileId, stage, position);
                case "ForegroundTileset":
                    return MakeForegroundEntity(tileId, stage, position);
                case "ItemTileset":
                    return MakeItem(tileId, stage, position);
                case "PlayerEnemyTileset":
                    // Only player/enemy tiles receive the object's Properties, which supply the
                    // chainsaw side and the cannon settings.
                    return MakePlayerEnemy(tileId, stage, position, properties);
                case "CastleCeilingTileset":
                    return MakeCastleCeilingEntity(tileId, stage, position);
            }
            return null;
        }

        /// <summary>
        /// Builds one background entity. Each of its four types is constructed with the local tile
        /// ID, and no extra flag is passed.
        /// </summary>
        private static Entity MakeBackgroundEntity(int tileId, Stage stage, Vector2 position)
        {
            switch (toBackgroundEntityType[tileId])
            {
                case EntityType.Scenery:  return new Scenery(stage, position, tileId);
                case EntityType.Ladder:   return new Ladder(stage, position, tileId);
                case EntityType.Hook:     return new Hook(stage, position, tileId);
                case EntityType.Goal:     return new Goal(stage, position, tileId);
            }
            return null;
        }

        private static Entity MakeForegroundEntity(int tileId, Stage stage, Vector2 position)
        {
            // The type is resolved first; each case reads its second table only after that, so a
            // tile needs an entry there only when its type requires one.
            EntityType entityType = toForegroundEntityType[tileId];
            switch (entityType)
            {
                case EntityType.Wall: return new Wall(stage, position, tileId);
                    
                case EntityType.NeedleStrong:
                    int strongId = toNeedleStrongId[tileId];
                    return new Needle(stage, position, strongId, Needle.Type.Strong);
                
                case EntityType.NeedleWeak:
                    int weakId = toNeedleWeakId[tileId];
                    return new Needle(stage, position, weakId, Needle.Type.Weak);
                
                case EntityType.VanishingWallButton:
                    int buttonId = toButtonId[tileId];
                    // Normal and inverse buttons share the toButtonId table and differ only in the
                    // Button.Type they pass.
                    return new VanishingWallButton(stage, position, buttonId, Button.Type.Normal);
                
                case EntityType.VanishingWallButtonInverse:
                    int buttonInverseId = toButtonId[tileId];
                    return new VanishingWallButton(stage, position, buttonInverseId, Button.Type.Inverse);
                
                case EntityType.VanishingWall:
                    int vanishingId = toVanishingButtonId[tileId];
                    // The vanishing-wall ID comes from its own table, although the button tables
                    // hand out the same 1 to 6 values.
                    return new VanishingWall(stage, position, vanishingId);                       
            }
            return null;
        }

        /// <summary>
        /// Decodes an item tile by its column x and row y in an 11-column sheet. Columns 0 to 2
        /// hold weapons, 3 to 5 scrolls, 6 to 8 memories and 9 to 10 recovery items. For weapons,
        /// scrolls and memories, an item already recorded in GameData as picked up yields null
        /// instead of an entity. Recovery items are created every time.
        /// </summary>
        private static Entity MakeItem(int tileId, Stage stage, Vector2 position)
        {
            int x = tileId % 11;
            int y = tileId / 11;
            if (0 <= x && x <= 2)
            {
                // Weapons are numbered three per row: tile 12 gives x 1 and y 1, so weaponId is 3
                // + 1 = 4. A single ItemWeaponPickedUp flag covers every weaponId, so once it is
                // set no weapon tile produces an entity.
                int weaponId = 3 * y + x;
                if (GameData.Instance.ItemWeaponPickedUp)
                    return null;
                return new ItemWeapon(stage, position, weaponId, tileId);
            }
            if (3 <= x && x <= 5)
            {
                // Tile 25 gives x 3 and y 2, so scrollId is 6 + 0 = 6, which then indexes
                // ItemScrollPickedUp.
                int scrollId = 3 * y + (x - 3);
                if (GameData.Instance.ItemScrollPickedUp[scrollId])
                    return null;
                return new ItemScroll(stage, position, scrollId, tileId);
            }
            if (6 <= x && x <= 8)
            {
                int memoryId = 3 * y + (x - 6);
                // Memory pickups are tracked per stage, indexed first by the stage number and then
                // by memoryId.
                if (GameData.Instance.ItemMemoryPickedUp[stage.StageNumber][memoryId])
                    return null;
                return new ItemMemory(stage, position, memoryId, tileId);
            }
            if (9 <= x && x <= 10)
            {
                // Recovery columns are two wide, so tile 20 (x 9, y 1) gives recoveryId 2 * 1 + 0
                // = 2. False is passed as the constructor's boolean argument.
                int recoveryId = 2 * y + (x - 9);
                return new ItemRecovery(stage, position, false, recoveryId, tileId);
            }
            return null;
        }

        private static Entity MakePlayerEnemy(int tileId, Stage stage, Vector2 position, Properties properties)
        {
            // A tile ID missing from the table throws KeyNotFoundException. Types that have no
            // entity constructed here return null instead.
            EntityType entityType = toPlayerEnemyEntityType[tileId];
            switch (entityType)
            {
                case EntityType.Player:
                    return new Player(stage, position);
                case EntityType.ChainSaw:
                    // right is true only when the LR property equals "R" exactly; any other value,
                    // including a lowercase "r" or a null string, gives false.
                    bool right = properties.LR == "R";
                    return new ChainSawOnWall(stage, position, right);
                case EntityType.Cannon:
                    int dir = toCannonDirId[tileId];
                    // The direction and gid both come from the tile ID, while the interval, range
                    // and bullet speed come from the map object's properties.
                    int gid = calcCannonGid(tileId);
                    return new Cannon(stage, position, dir, gid, properties.Interval, properties.Range, properties.BulletSpeed);
                case EntityType.Samurai:
                    return new Swordsman(stage, position);
                case EntityType.EnemyNinja:  // no such entity                  
                    return null;
                case EntityType.Yumihei:
                    return new Archer(stage, position, 0);
                case EntityType.Yarihei:
                    // The lancer is placed 8 further down in y than the tile position, while every
                    // other entity here uses the position unchanged.
                    Vector2 newPosition = position + new Vector2(0, 8); 
                    return new Lancer(stage, newPosition);
                case EntityType.Boss:          // no such entity                  
                    return null;
                case EntityType.SignBoard:     // no such entity
                    return null;
                case EntityType.Fountain:
                    return new Fountain(stage, position);
                case EntityType.SwordTarget:
                    return new SwordTarget(stage, position);
                case EntityType.ShurikenTarget:
                    return new ShurikenTarget(stage, position);
            }
            return null;
        }

        /// <summary>
        /// Converts a cannon's tile ID in the 9-column player/enemy sheet into the gid passed to
        /// Cannon. The column is kept, the row is shifted up by one, and the result is laid out six
        /// per row. Tile 20 gives x 2 and y 2, so the gid is 2 + 6 * 1 = 8, while tile 9 gives 0 +
        /// 6 * 0 = 0.
        /// </summary>
        private static int calcCannonGid(int tileId)
        {
            int columnNum = 9;     // info by tile sheet
            int x = tileId % columnNum;
            int y = tileId / columnNum;
            
            int cannonAlignX = x;
            int cannonAlignY = y - 1;
            
            int gid = cannonAlignX + 6 * cannonAlignY;
            return gid;
        }

        /// <summary>
        /// The rail-based builders take a Rail instead of a tile ID, so they bypass the lookup
        /// tables. MakeEntity never calls them.
        /// </summary>
        public static Entity MakeMoverFloor(Stage stage, Rail rail)
        {
            return new MoverFloor(stage, rail);
        }

        public static Entity MakeMoverHook(Stage stage, Rail rail)
        {
            return new MoverHook(stage, rail);
        }

        public static Entity MakeChainSawOnRail(Stage stage, Rail rail)
        {
            return new ChainSawOnRail(stage, rail);
        }

        /// <summary>
        /// The BossHead constructor takes the position before the stage, which is the reverse of
        /// the other constructors here.
        /// </summary>
        public static BossHead MakeDragon(Stage stage, Vector2 position, bool isFirstForm)
        {
            return new BossHead(position, stage, isFirstForm);
        }

        

        /// <summary>
        /// Collects moving needles from three property strings into one list. needleInfo and
        /// needleStrongInfo both produce strong needles, and a null string adds nothing.
        /// </summary>
        public static List<Entity> MakeMoverNeedles(Stage stage, Rail rail, Properties properties)
        {
            List<Entity> entities = new List<Entity>();
            entities.AddRange(MakeMoverNeedlesByString(stage, rail, properties.needleInfo, Needle.Type.Strong));
            entities.AddRange(MakeMoverNeedlesByString(stage, rail, properties.needleStrongInfo, Needle.Type.Strong));
            entities.AddRange(MakeMoverNeedlesByString(stage, rail, properties.needleWeakInfo, Needle.Type.Weak));
            return entities;
        } 
        /// <summary>
        /// Adds one MoverNeedle for each side letter found, on the rail translated 16 that way.
        /// Index 0 is right (r), 1 is bottom (b or d), 2 is left (l) and 3 is top (t or u). Letters
        /// of either case count, and repeated letters add nothing extra. Needles are always added
        /// in right, bottom, left, top order, whatever the order of the string. For example, "Tr"
        /// yields a right needle on the rail moved by (16, 0) and then a top needle on it moved by
        /// (0, -16).
        /// </summary>
        public static List<Entity> MakeMoverNeedlesByString(Stage stage, Rail rail, string needleInfo, Needle.Type type)
        {
            List<Entity> entities = new List<Entity>();
            if (needleInfo == null)
                return entities;

            if (Intersects(needleInfo, "rR"))
            {
                Rail rRail = Rail.TranslatedRail(rail, new Vector2( 16,  0));
                entities.Add(new MoverNeedle(stage, rRail, 0, type));
            }

            if (Intersects(needleInfo, "bBdD"))
            {
                Rail bRail = Rail.TranslatedRail(rail, new Vector2(  0, 16));
                entities.Add(new MoverNeedle(stage, bRail, 1, type));
            }

            if (Intersects(needleInfo, "lL"))
            {
                Rail lRail = Rail.TranslatedRail(rail, new Vector2(-16,  0));
                entities.Add(new MoverNeedle(stage, lRail, 2, type));
            }

            if (Intersects(needleInfo, "tTuU"))
            {
                Rail tRail = Rail.TranslatedRail(rail, new Vector2(  0,-16));
                entities.Add(new MoverNeedle(stage, tRail, 3, type));
            }

            return entities;
        }

        /// <summary>
        /// Returns true when text contains at least one character of chars, found with IndexOfAny.
        /// </summary>
        private static bool Intersects(string text, string chars)
        {
            return text.IndexOfAny(chars.ToCharArray()) >= 0;
        }

        /// <summary>
        /// Works like MakeBackgroundEntity, except every castle-ceiling entity gets true as an
        /// extra constructor argument. A tile ID missing from toCastleCeilingType throws on lookup.
        /// </summary>
        private static Entity MakeCastleCeilingEntity(int tileId, Stage stage, Vector2 position)
        {
            switch (toCastleCeilingType[tileId])
            {
                case EntityType.Scenery:  return new Scenery(stage, position, tileId, true);
                case EntityType.FrontScenery:  return new FrontScenery(stage, position, tileId, true);
                case EntityType.Wall: return new Wall(stage, position, tileId, true);
            }
            return null;
        }
    }
}
