/*
 * Keeps the entities that count as characters sorted into five fixed draw layers, and defines the
 * classes a map's JSON file is read into. LayerNo picks each entity's layer from its runtime type.
 * Add files the entity in that layer or drops it, RemoveExpiredCharacters prunes every layer, and
 * enumeration walks the layers from 4 down to 0, so Draw paints layer 0 last. MapData.Load reads a
 * file under the maps folder into MapData, whose layers hold tile data or Objects. Each Objects
 * carries a Properties bag whose defaults cover keys the JSON leaves out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Android.Content;
using Microsoft.Xna.Framework.Graphics;

using SharedProject1.effect.stage;
using SharedProject1.entity;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover.enemy;
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover.item.magic;
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using SharedProject1.input;
using SharedProject1.util;
using SharedProject1.entity.mover.enemy.boss;

namespace SharedProject1.stage
{
    /// <summary>
    /// All NumLayer layers exist from construction, so any LayerNo result from 0 to 4 indexes a
    /// list directly and no layer is ever null.
    /// </summary>
    class CharacterList : IEnumerable<Entity>
    {
        const int NumLayer = 5;
        /// <summary>
        /// One list per layer. Within a layer, entities keep the order they were added in, which is
        /// also their draw order.
        /// </summary>
        private readonly List<List<Entity>> characters = new List<List<Entity>>();

        public CharacterList()
        {
            for (var i = 0; i < NumLayer; i++)
            {
                characters.Add(new List<Entity>());
            }
        }

        /// <summary>
        /// Entities for which LayerNo returns -1 are dropped without error, and IsCharacter lets
        /// callers test for this beforehand. Adding the same entity twice stores it twice.
        /// </summary>
        public void Add(Entity entity)
        {
            var layerNo = LayerNo(entity);
            if (layerNo != -1) characters[layerNo].Add(entity);
        }

        /// <summary>
        /// The tests run top to bottom and the first match wins, so an entity that matches several
        /// cases gets the lowest layer number. An Enemy that is a Needle is kept out of layer 3 and
        /// only gets a layer if an earlier test matched it; otherwise the result is -1.
        /// </summary>
        private static int LayerNo(Entity entity)
        {
            if (entity is MoverNeedle || entity is MoverFloor)
            {
                return 0;
            }
            if (entity is FallingItem)
            {
                return 1;
            }
            if (entity is GrapplingHook || entity is Shuriken || entity is NinjaSword)
            {
                return 2;
            }
            if (entity is Player || entity is Caltedor || (entity is Enemy && !(entity is Needle)))
            {
                return 3;
            }
            if (entity is MoverHook || entity is BossHornHook || entity is SignBoard || entity is Button ||
                entity is Fountain || entity is StrawManMagic.StrawMan || entity is StageDoor ||
                entity is StageVanishingWall ||entity is AIApproachHealMagicPoint.RangeBox||entity is StageSelectWay)
            {
                return 4;
            }
            return -1;
        }

        public static bool IsCharacter(Entity entity)
        {
            return LayerNo(entity) != -1;
        }

        /// <summary>
        /// Prunes each layer in place. Expired entities are only taken out of this list; nothing
        /// else is done to them here.
        /// </summary>
        public void RemoveExpiredCharacters()
        {
            foreach (var character in characters)
            {
                character.RemoveAll(e => e.isExpired);
            }
        }

        /// <summary>
        /// Enumeration goes from layer 4 to layer 0, so a MoverNeedle in layer 0 is drawn after a
        /// Player in layer 3 and appears over it.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            //見える順に描くことで下にあるほど上に描ける
            foreach (var t in this)
            {
                t.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Lazily yields items from the last index down to 0 without copying the list. An empty
        /// list yields nothing.
        /// </summary>
        private static IEnumerable<T> Reverse<T>(List<T> list)
        {
            for (var i = list.Count - 1; i >= 0; i--)
            {
                yield return list[i];
            }
        }

        /// <summary>
        /// Yields layer 4's entities first and layer 0's last, each layer in insertion order.
        /// Adding or removing entities while this runs changes a layer list mid-iteration, which
        /// makes List&lt;T&gt;'s enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<Entity> GetEnumerator()
        {
            foreach (var list in Reverse(characters))
            {
                foreach (var e in list)
                {
                    yield return e;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    [DataContract]
    class MapData
    {
        /// <summary>
        /// The path is taken as relative to the maps folder, so "a.json" becomes "maps/a.json".
        /// </summary>
        public static MapData Load(string fpath, Context context)
        {
            return JsonDataLoader<MapData>.Load("maps/" + fpath, context);
        }

        [DataMember]
        public int height { get; private set; }

        [DataMember]
        public int width { get; private set; }

        [DataMember]
        public Layers[] layers { get; private set; }

        [DataMember]
        public TileSet[] tilesets { get; private set; }
    }

    [DataContract]
    class Layers
    {
        [DataMember]
        public string name { get; private set; }

        [DataMember]
        public string type { get; private set; }

        [DataMember]
        public int[] data { get; private set; }

        [DataMember]
        public Objects[] objects { get; private set; }
    }

    [DataContract]
    class Objects
    {
        [DataMember]
        public int gid { get; private set; }

        [DataMember]
        public float x { get; private set; }

        [DataMember]
        public float y { get; private set; }

        [DataMember]
        public float width { get; private set; }

        [DataMember]
        public float height { get; private set; }

        [DataMember]
        public PolyLine[] polyline { get; private set; }

        [DataMember]
        public string name { get; private set; }

        [DataMember]
        public Properties properties { get; private set; }

        /// <summary>
        /// Runs before the JSON members are applied, so an object with no properties entry still
        /// gets a Properties holding every default instead of null. When the entry is present, it
        /// replaces this instance.
        /// </summary>
        [OnDeserializing]
        public void defaultDeserializing(StreamingContext sc)
        {
            properties = new Properties();
        }
    }

    [DataContract]
    class PolyLine
    {
        [DataMember]
        public float x { get; private set; }

        [DataMember]
        public float y { get; private set; }
    }

    /// <summary>
    /// Defaults are applied both in the constructor and in the OnDeserializing hook. Keys missing
    /// from the JSON therefore keep their defaults whether or not the deserializer runs
    /// constructors.
    /// </summary>
    [DataContract]
    class Properties
    {
        private float initPosValue;

        public Properties()
        {
            Init();
        }

        [OnDeserializing]
        public void defaultDeserializing(StreamingContext sc)
        {
            Init();
        }

        /// <summary>
        /// needleStrongInfo and needleWeakInfo are not set here, so they stay null when the JSON
        /// omits them, while needleInfo falls back to an empty string.
        /// </summary>
        private void Init()
        {
            initPosValue = 0;
            speed = 1;

            isClosed = false;
            needleInfo = "";
            Text = "Poyo";
            Image = "NoImage";
            BGM = "";

            // The cannon defaults are copied out of GameParameter when Init runs, so later changes
            // to GameParameter don't reach a Properties that already exists.
            Interval = GameParameter.Enemy.cannon.repeatFrame;
            Range = GameParameter.Enemy.cannon.range;
            BulletSpeed = GameParameter.Enemy.cannon.bulletSpeed;
            LR = "R";
            EventList = "";
            StageNum = 0;
            ItemMemoryNum = 0;
            Position = "";
            // WallNum defaults to -1, while StageNum, ItemMemoryNum and Number default to 0.
            WallNum = -1;
            Number = 0;
        }

        /// <summary>
        /// Backed by initPosValue so that Init can reset it together with the other defaults.
        /// </summary>
        [DataMember]
        public float initPos
        {
            get { return initPosValue; }
            private set
            {
                initPosValue = value;
            }
        }

        [DataMember]
        public float speed { get; private set; }

        [DataMember]
        public bool isClosed { get; private set; }

        [DataMember]
        public string needleInfo { get; private set; }

        [DataMember]
        public string needleStrongInfo { get; private set; }

        [DataMember]
        public string needleWeakInfo { get; private set; }

        [DataMember]
        public string Text { get; private set; }

        [DataMember]
        public string Image { get; private set; }

        [DataMember]
        public string BGM { get; private set; }

        [DataMember]
        public float Interval { get; private set; }

        [DataMember]
        public float Range { get; private set; }

        [DataMember]
        public float BulletSpeed { get; private set; }

        [DataMember]
        public string LR { get; private set; }

        [DataMember]
        public string EventList { get; private set; }

        [DataMember]
        public int StageNum { get; private set; }

        [DataMember]
        public int ItemMemoryNum { get; private set; }

        [DataMember]
        public string Position { get; private set; }

        [DataMember]
        public int WallNum { get; private set; }

        [DataMember]
        public int Number { get; private set; }
    }

    [DataContract]
    class TileSet
    {
        [DataMember]
        public string name { get; private set; }

        [DataMember]
        public int firstgid { get; private set; }

        [DataMember]
        public int tilecount { get; private set; }
    }
}
