/*
 * Reads a JSON asset from the Android package and deserializes it into T with
 * DataContractJsonSerializer. Load logs the exception and returns null when the asset cannot be
 * opened or parsed. It also returns null, without logging, when the parsed object is not a T.
 */
using System;
using System.Runtime.Serialization.Json;
using System.IO;

using Android.Content;

namespace SharedProject1.util {
  class JsonDataLoader<T> where T : class {

    /*
     * ストリームからjsonデータをパースしてコレクションを作る
     */
    private static T ParseJsonData(Stream stream) {
      var ser = new DataContractJsonSerializer(typeof(T));
      return ser.ReadObject(stream) as T;
    }

    /*
     *  ファイルパスからjsonデータを読み込む
     */
    public static T Load(string fpath, Context context) {
      try {
        Console.WriteLine(Directory.GetCurrentDirectory());

        var fs = new StreamReader(context.Assets.Open(fpath));
        using (fs) {
          return ParseJsonData(fs.BaseStream);
        }
      } catch (Exception e) {
        Console.WriteLine("{0} isn't loaded: {1}", fpath, e.ToString());
        return null;
      }

    }
  }
}
