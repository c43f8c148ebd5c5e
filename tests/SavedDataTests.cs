using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using FearfulSymmetry;
using SaveSystem;
using Xunit;

public class SavedDataTests : IDisposable
{
    private readonly string m_sPreviousPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
    private readonly string m_sFolder = Path.Combine(Path.GetTempPath(), "saved-data-" + Guid.NewGuid().ToString("N"));

    public SavedDataTests()
    {
        Directory.CreateDirectory(m_sFolder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", m_sFolder);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", m_sPreviousPath);
        Directory.Delete(m_sFolder, true);
    }

    private string SaveFile => Path.Combine(m_sFolder, "SaveFile.sav");

    [Fact]
    public void ASaveThenALoadGivesTheSameProgress()
    {
        SavedData_STEAM saved = new SavedData_STEAM();
        saved.GetInfo<CrossCollectiblesInfo>().AddCollectible(ELevels.LVL_DEADHAND, ECharacters.CHAR_HERO | ECharacters.CHAR_HAIM);
        saved.GetInfo<CompletedLevelsInfo>().AddCharacter(ELevels.LVL_FIRSTSTEPS, ECharacters.CHAR_NULAN);
        saved.GetInfo<UnlockedLevelsInfo>().AddCharacter(ELevels.LVL_CHUCKLES, ECharacters.CHAR_DOPPELGANGER);
        saved.GetInfo<UnlockedCharactersInfo>().AddUnlockedCharacter(ECharacters.CHAR_NULAN);
        saved.GetInfo<VolumeSettingsInfo>().SetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_SFX, 0.75f);
        saved.GetInfo<LastLvlCompletedInfo>().SetLastLvlCompletedWith(ECharacters.CHAR_HAIM, ELevels.LVL_DEADHAND);
        saved.GetInfo<LastBonusLvlCompletedInfo>().LastBonusLvlCompleted = ELevels.LVL_CHUCKLES;
        saved.SaveToFile();

        SavedData_STEAM loaded = new SavedData_STEAM();
        bool bCalledBack = false;
        string log = Log.Capture(() => loaded.LoadFromFile(() => bCalledBack = true));

        Assert.DoesNotContain("Warning", log);
        Assert.True(bCalledBack && loaded.IsFullyLoaded);
        Assert.Equal(7, loaded.InfoList.Count);
        Assert.Equal(2, loaded.GetInfo<CrossCollectiblesInfo>().GetTotalNumberOfCollectibles());
        Assert.True(loaded.GetInfo<CrossCollectiblesInfo>().ContainsCollectible(ELevels.LVL_DEADHAND, ECharacters.CHAR_HAIM));
        Assert.True(loaded.GetInfo<CompletedLevelsInfo>().ContainsCharacter(ELevels.LVL_FIRSTSTEPS, ECharacters.CHAR_NULAN));
        Assert.True(loaded.GetInfo<UnlockedLevelsInfo>().IsUnlocked(ELevels.LVL_CHUCKLES, ECharacters.CHAR_DOPPELGANGER));
        Assert.True(loaded.GetInfo<UnlockedLevelsInfo>().IsStrictlyUnlocked(ELevels.LVL_FIRSTSTEPS, ECharacters.CHAR_HERO | ECharacters.CHAR_HAIM));
        Assert.Equal(ECharacters.CHAR_HERO | ECharacters.CHAR_DOPPELGANGER | ECharacters.CHAR_NULAN, loaded.GetInfo<UnlockedCharactersInfo>().LUnlockedCharacter);
        Assert.Equal(0.75f, loaded.GetInfo<VolumeSettingsInfo>().GetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_SFX));
        Assert.Equal(0.5f, loaded.GetInfo<VolumeSettingsInfo>().GetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_MASTER));
        Assert.Equal(ELevels.LVL_DEADHAND, loaded.GetInfo<LastLvlCompletedInfo>().GetLastLvlCompletedWith(ECharacters.CHAR_HAIM));
        Assert.Equal(ELevels.LVL_UNDEFINED, loaded.GetInfo<LastLvlCompletedInfo>().GetLastLvlCompletedWith(ECharacters.CHAR_HERO));
        Assert.Equal(ELevels.LVL_CHUCKLES, loaded.GetInfo<LastBonusLvlCompletedInfo>().LastBonusLvlCompleted);
    }

    [Fact]
    public void ACorruptOrForeignFileGivesACleanStateAndAWarning()
    {
        byte[] aForeign;
        using (MemoryStream stream = new MemoryStream())
        {
#pragma warning disable SYSLIB0011
            new BinaryFormatter().Serialize(stream, new List<string> { "not a save" });
#pragma warning restore SYSLIB0011
            aForeign = stream.ToArray();
        }

        foreach (byte[] aContent in new[] { new byte[] { 0, 1, 2, 3, 250, 13, 10 }, aForeign })
        {
            File.WriteAllBytes(SaveFile, aContent);
            SavedData_STEAM data = new SavedData_STEAM();
            data.GetInfo<CrossCollectiblesInfo>().AddCollectible(ELevels.LVL_DEADHAND, ECharacters.CHAR_HERO);
            data.GetInfo<VolumeSettingsInfo>().SetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_MASTER, 1f);
            bool bCalledBack = false;

            string log = Log.Capture(() => data.LoadFromFile(() => bCalledBack = true));

            Assert.Contains("Warning: SAVESYSTEM: Failed to deserialize", log);
            Assert.True(bCalledBack && data.IsFullyLoaded);
            Assert.Equal(7, data.InfoList.Count);
            Assert.Equal(0, data.GetInfo<CrossCollectiblesInfo>().GetTotalNumberOfCollectibles());
            Assert.Equal(0.5f, data.GetInfo<VolumeSettingsInfo>().GetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_MASTER));
        }
    }
}
