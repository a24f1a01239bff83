/*
 * Combines "bgm" and "loopinfo.json" into a relative path and lets JsonDataLoader read it through
 * the Android context into an AllJsonLoopInfo.
 */
using System;
using System.Runtime.Serialization.Json;
using SharedProject1.util;
using Android.Content;

namespace SharedProject1.sound.bgm
{
    static class AllJsonLoopInfoLoader
    {
        private static string fileName = "loopinfo.json";
        private static string directoryName = "bgm";

        public static AllJsonLoopInfo Load(Context context)
        {
            return JsonDataLoader<AllJsonLoopInfo>.Load(String.Format("{0}/{1}", directoryName, fileName), context);
        }
    }
}
