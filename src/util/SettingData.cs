/*
 * Holds the UI size and BGM and SE volume settings and stores them as settingData.json in isolated
 * storage. The static Instance is the live copy: Load replaces it from the file or calls Reset
 * when no file exists, and Save deletes any old file and then serializes Instance. After loading,
 * the stored JSON is echoed to the console.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using SharedProject1.entity;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.enemy;
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover.player;
using SharedProject1.sound;
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace SharedProject1.util {
  [DataContract]
  class SettingData {

    public static SettingData Instance;

    [DataMember]
    public int UISize;
    [DataMember]
    public int BGMVol;
    [DataMember]
    public int SEVol;

    private IsolatedStorageFile saveGameStorage;
    private IsolatedStorageFile isoStore;
    private IsolatedStorageFileStream isoStream;

    private DataContractJsonSerializer ser;

    public SettingData() {
      
    }

    public void Reset() {
      SetDefaultValue();
      // Saves on the caller's thread, right after the defaults are set on this object.
      Save();
    }

    public void SetDefaultValue() {
      UISize = 0;
      // Both volumes start at the maximum values defined by Sound.
      BGMVol = Sound.BGMMaxVolume;
      SEVol = Sound.SEMaxVolume;
    }

    public void Load() {
      saveGameStorage = IsolatedStorageFile.GetUserStoreForApplication();
      if (saveGameStorage.FileExists("settingData.json")) {
        isoStream = new IsolatedStorageFileStream("settingData.json", FileMode.Open, FileAccess.Read, saveGameStorage);
        ser = new DataContractJsonSerializer(typeof(SettingData));
        Instance = (SettingData)ser.ReadObject(isoStream);
        isoStream.Close();
      }
      else {
        Reset();
      }

      // Reopens the file after the load or the reset has written it and prints its JSON to the
      // console line by line, between start and end markers.
      using (var sr = new StreamReader(new IsolatedStorageFileStream("settingData.json", FileMode.OpenOrCreate, FileAccess.Read, saveGameStorage))) {
        Console.WriteLine(">>>Loaded Data>>>");
        while (!sr.EndOfStream) {
          Console.WriteLine(sr.ReadLine());
        }
        Console.WriteLine("<<<Loaded Data<<<");
      }
      saveGameStorage.Dispose();
    }

    public void Save() {


      isoStore = IsolatedStorageFile.GetUserStoreForApplication();
      // The old file is deleted first so that writing with OpenOrCreate starts from an empty file
      // and no bytes from a longer earlier save remain.
      if (isoStore.FileExists("settingData.json")) {
        isoStore.DeleteFile("settingData.json");
      }

      isoStream = new IsolatedStorageFileStream("settingData.json", FileMode.OpenOrCreate, FileAccess.Write, isoStore);
      ser = new DataContractJsonSerializer(typeof(SettingData));

      // Writes the static Instance, not the object Save is called on.
      ser.WriteObject(isoStream, Instance);

      isoStream.Close();
      isoStore.Dispose();
    }
  }
}
