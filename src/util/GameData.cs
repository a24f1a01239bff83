/*
 * Holds save-game progress as a JSON data contract and stores it in isolated storage as
 * saveData.json. The static Instance is the live copy: Load replaces it with the deserialized
 * file, or calls Reset when no file exists, and Reset fills defaults and then saves. Save deletes
 * any old file and serializes Instance, not the object it is called on. The per-stage arrays hold
 * NUM_OF_STAGES entries, with three memory flags per stage and five scroll flags.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using SharedProject1.entity;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.enemy;
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover.player;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using SharedProject1.sound;

namespace SharedProject1.util {
  [DataContract]
  class GameData {

    /// <summary>
    /// Sets the length of each per-stage array built in SetDefaultValue; data loaded from a file
    /// keeps the lengths stored in that file.
    /// </summary>
    private static int NUM_OF_STAGES = 301;
    public static readonly int NUM_OF_ALL_CD = 30;

    public static GameData Instance;

    [DataMember]
    public bool[] StageDoorIsOpen;
    [DataMember]
    public bool[][] ItemMemoryPickedUp;
    [DataMember]
    public bool ItemWeaponPickedUp;
    [DataMember]
    public bool[] ItemScrollPickedUp;
    [DataMember]
    public bool[] IsStageCleared;
    [DataMember]
    public Vector2 PlayerPositionInStageSelect;
    [DataMember]
    public int LatestStageNum;

    /// <summary>
    /// These fields carry no DataMember attribute, so they are not written to the JSON.
    /// </summary>
    private IsolatedStorageFile saveGameStorage;
    private IsolatedStorageFile isoStore;
    private IsolatedStorageFileStream isoStream;

    private DataContractJsonSerializer ser;

    /// <summary>
    /// True as soon as any scroll flag is set; ItemScrollPickedUp must already be filled by
    /// SetDefaultValue or Load.
    /// </summary>
    public bool IsScrollAvailable {
      get {
        for (int i = 0; i < ItemScrollPickedUp.Length; i++) {
          if (ItemScrollPickedUp[i]) {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Counts the set flags across every stage's slots, e.g. two flags in one stage and one in
    /// another gives 3.
    /// </summary>
    public int PickedMemoryCount {
      get {
        var count = 0;
        for (int i = 0; i < ItemMemoryPickedUp.Length; i++) {
          for (int j = 0; j < ItemMemoryPickedUp[i].Length; j++) {
            if (ItemMemoryPickedUp[i][j]) {
              count++;
            }
          }
        }
        return count;
      }
    }

    public GameData() {
    }

    public void Reset() {
      SetDefaultValue();
      // Runs Save on a task and blocks until it finishes, so Reset returns only after the file is
      // written; an exception from Save comes out of Wait wrapped in an AggregateException.
      var forWait = new Task(() => {
        Save();
      });
      forWait.Start();
      forWait.Wait();
    }

    public void SetDefaultValue() {
      //ステージドアの初期化
      StageDoorIsOpen = new bool[NUM_OF_STAGES];
      for (int i = 0; i < StageDoorIsOpen.Length; i++) {
        StageDoorIsOpen[i] = false;
      }
      //アイテム記憶の初期化
      ItemMemoryPickedUp = new bool[NUM_OF_STAGES][];
      for (int i = 0; i < ItemMemoryPickedUp.Length; i++) {
        ItemMemoryPickedUp[i] = new bool[3];
        for (int j = 0; j < 3; j++) {
          ItemMemoryPickedUp[i][j] = false;
        }
      }

      //手裏剣初期化
      ItemManager.ActiveFlickItem = ItemManager.FlickItem.Shuriken;
      //武器の初期化
      ItemWeaponPickedUp = false;
      //巻物の初期化
      ItemScrollPickedUp = new bool[5];
      for (int i = 0; i < ItemScrollPickedUp.Length; i++) {
        ItemScrollPickedUp[i] = false;
      }
      //クリア済み判定
      IsStageCleared = new bool[NUM_OF_STAGES];
      for (int i = 0; i < IsStageCleared.Length; i++) {
        IsStageCleared[i] = false;
      }
      //ステージセレクト時の初期化
      PlayerPositionInStageSelect = Vector2.Zero;
      LatestStageNum = 0;
    }

    public void Load() {
      saveGameStorage = IsolatedStorageFile.GetUserStoreForApplication();
      if (saveGameStorage.FileExists("saveData.json")) {
        isoStream = new IsolatedStorageFileStream("saveData.json", FileMode.Open, FileAccess.Read, saveGameStorage);
        ser = new DataContractJsonSerializer(typeof(GameData));
        // The deserialized object becomes Instance; the fields of the object Load is called on are
        // left unchanged.
        Instance = (GameData)ser.ReadObject(isoStream);
        isoStream.Close();
      }
      else {
        Reset();
      }
      saveGameStorage.Dispose();
    }

    public void Save() {

      
      isoStore = IsolatedStorageFile.GetUserStoreForApplication();
      // The old file is deleted first so that writing with OpenOrCreate starts from an empty file
      // and no bytes from a longer earlier save remain after the new JSON.
      if (isoStore.FileExists("saveData.json")) {
        isoStore.DeleteFile("saveData.json");
      }

      isoStream = new IsolatedStorageFileStream("saveData.json", FileMode.OpenOrCreate, FileAccess.Write, isoStore);
      ser = new DataContractJsonSerializer(typeof(GameData));

      ser.WriteObject(isoStream, Instance);

      isoStream.Close();
      isoStore.Dispose();
    }
   }
}
