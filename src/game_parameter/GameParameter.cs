/*
 * Reads the enemy, player and general settings files into read-only static properties. Load must
 * run before any of them is used, because until then each property is null.
 */
using Android.Content;
using SharedProject1.util;

namespace SharedProject1.game_parameter
{
    static class GameParameter
    {
        //外部から値を変更してはいけない
        public static EnemyParameter  Enemy  { get; private set; }
        public static PlayerParameter Player { get; private set; }
        public static GeneralParameter General { get; private set; }

        public static void Load(Android.Content.Context context)
        {
            // Each path is read with its own settings type, so each path must stay paired with its
            // type.
            Enemy  = JsonDataLoader<EnemyParameter >.Load("parameter/enemy.json" , context);
            Player = JsonDataLoader<PlayerParameter>.Load ("parameter/player.json", context);
            General = JsonDataLoader<GeneralParameter>.Load ("parameter/general.json", context);
        }
    }

}
