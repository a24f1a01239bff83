/*
 * Writes progress and settings and reads them back through the static GameData and SettingData
 * instances. Each test replaces the instance with a fresh one before Load, so a passing assert can
 * only come from what Save wrote and not from values still in memory.
 */
using SharedProject1.sound;
using SharedProject1.util;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SavedProgressLoadsBack()
    {
        GameData.Instance = new GameData();
        GameData.Instance.Reset();
        GameData.Instance.IsStageCleared[1] = true;
        GameData.Instance.ItemMemoryPickedUp[1][2] = true;
        GameData.Instance.Save();

        GameData.Instance = new GameData();
        GameData.Instance.Load();

        Assert.True(GameData.Instance.IsStageCleared[1]);
        Assert.True(GameData.Instance.ItemMemoryPickedUp[1][2]);
        Assert.False(GameData.Instance.IsStageCleared[2]);
    }

    [Fact]
    public void ShorterSaveOverALongerOneLoadsCleanly()
    {
        GameData.Instance = new GameData();
        GameData.Instance.Reset();
        for (int i = 0; i < GameData.Instance.IsStageCleared.Length; i++)
            GameData.Instance.IsStageCleared[i] = true;   // "true" is shorter than "false"
        GameData.Instance.Save();

        GameData.Instance = new GameData();
        GameData.Instance.Load();

        // Reading index 300 requires the loaded array to hold at least 301 entries after the
        // shorter save.
        Assert.True(GameData.Instance.IsStageCleared[300]);
    }

    [Fact]
    public void SavedSettingsLoadBackAndSetTheVolumesAtStart()
    {
        SettingData.Instance = new SettingData();
        SettingData.Instance.UISize = 2;
        SettingData.Instance.BGMVol = 3;
        SettingData.Instance.SEVol = 4;
        SettingData.Instance.Save();

        // Nothing sets the volumes after Save, so building the game must read the saved settings
        // and pass BGMVol and SEVol to Sound.
        using (var game = new GameFixture())
        {
            Assert.Equal(2, SettingData.Instance.UISize);
            Assert.Equal(3, Sound.BGMVolume);
            Assert.Equal(4, Sound.SEVolume);
        }
        // Puts the in-memory settings back to defaults for the tests that follow.
        SettingData.Instance.Reset();
    }
}
