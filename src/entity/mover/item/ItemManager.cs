/*
 * Holds game-wide item state in static members: which flick item and which tap item is active, and
 * one ownership flag per item. GetItem sets the flag that matches the enum value it is given.
 * Nothing, and any other unmatched value, changes no flag.
 */
using SharedProject1.util;

namespace SharedProject1.entity.mover.item
{
    class ItemManager
    {
        /// <summary>
        /// Flick and tap items are separate enums, so one of each can be active at the same time.
        /// </summary>
        public enum FlickItem { Nothing, Shuriken, GrapplingHook, Magic}
        public enum TapItem { Nothing, NinjaSword }

        public static ItemManager.FlickItem ActiveFlickItem { get; set; }
        public static ItemManager.TapItem ActiveTapItem { get; set; }

        /// <summary>
        /// Each flag starts as true, and the code here only ever sets flags, never clears them.
        /// </summary>
        public static bool Shuriken { get; private set; } = true;
        public static bool GrapplingHook { get; private set; } = true;
        public static bool Magic { get; private set; } = true;
        public static bool NinjaSword { get; private set; } = true;

        public static void GetItem(FlickItem item)
        {
            switch(item)
            {
                case FlickItem.Shuriken:
                    Shuriken = true;
                    break;
                case FlickItem.GrapplingHook:
                    GrapplingHook = true;
                    break;
                case FlickItem.Magic:
                    Magic = true;
                    break;
            }
        }

        public static void GetItem(TapItem item)
        {
            switch(item)
            {
                case TapItem.NinjaSword:
                    NinjaSword = true;
                    break;
            }
        }
    }
}
