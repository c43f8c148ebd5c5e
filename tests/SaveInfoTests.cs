/*
 * Checks the save-data pieces that store per-level and per-character progress as integer bit masks
 * of ECharacters. Also covered are the defaults of a new SavedData_STEAM, recovery when one kind
 * of info is missing, reading a dictionary from XML, and volume clamping. Adding ORs bits into a
 * mask, so it never clears earlier bits. Plain queries succeed on any shared bit, while strict
 * ones need every bit asked for.
 */
using System;
using System.IO;
using System.Xml;
using FearfulSymmetry;
using SaveSystem;
using Xunit;

public class SaveInfoTests
{
    [Fact]
    public void LevelMasksMergeWithOrAndAnyBitMatches()
    {
        CompletedLevelsInfo completed = new CompletedLevelsInfo();
        completed.AddCharacter(ELevels.LVL_FIRSTSTEPS, ECharacters.CHAR_HERO);
        completed.AddCharacter(ELevels.LVL_FIRSTSTEPS, ECharacters.CHAR_NULAN);
        // Hero and then Nulan on one level give a single stored int holding both bits.
        Assert.Equal((int)(ECharacters.CHAR_HERO | ECharacters.CHAR_NULAN), completed.DicCompletedCharactersPerLevel[ELevels.LVL_FIRSTSTEPS]);
        Assert.True(completed.ContainsCharacter(ELevels.LVL_FIRSTSTEPS, ECharacters.CHAR_HERO));
        // Haim with Nulan matches because Nulan's bit is set, even though Haim's is not.
        Assert.True(completed.ContainsCharacter(ELevels.LVL_FIRSTSTEPS, ECharacters.CHAR_HAIM | ECharacters.CHAR_NULAN));
        Assert.False(completed.ContainsCharacter(ELevels.LVL_FIRSTSTEPS, ECharacters.CHAR_HAIM));
        // A level never added matches nothing, not even CHAR_ANY.
        Assert.False(completed.ContainsCharacter(ELevels.LVL_DEADHAND, ECharacters.CHAR_ANY));

        CrossCollectiblesInfo collectibles = new CrossCollectiblesInfo();
        collectibles.AddCollectible(ELevels.LVL_DEADHAND, ECharacters.CHAR_HAIM);
        collectibles.AddCollectible(ELevels.LVL_DEADHAND, ECharacters.CHAR_HERO);
        Assert.True(collectibles.ContainsCollectible(ELevels.LVL_DEADHAND, ECharacters.CHAR_HERO));
        Assert.True(collectibles.ContainsCollectible(ELevels.LVL_DEADHAND, ECharacters.CHAR_HAIM));
        Assert.False(collectibles.ContainsCollectible(ELevels.LVL_DEADHAND, ECharacters.CHAR_NULAN));
        Assert.False(collectibles.ContainsCollectible(ELevels.LVL_CHUCKLES, ECharacters.CHAR_ANY));

        UnlockedCharactersInfo characters = new UnlockedCharactersInfo();
        characters.AddUnlockedCharacter(ECharacters.CHAR_HAIM);
        Assert.True(characters.ContainsUnlockedCharacter(ECharacters.CHAR_HAIM));
        Assert.True(characters.ContainsUnlockedCharacter(ECharacters.CHAR_NULAN | ECharacters.CHAR_HERO));
        Assert.False(characters.ContainsUnlockedCharacter(ECharacters.CHAR_NULAN));
    }

    [Fact]
    public void CollectibleTotalCountsEveryBitOfEveryLevel()
    {
        CrossCollectiblesInfo collectibles = new CrossCollectiblesInfo();
        Assert.Equal(0, collectibles.GetTotalNumberOfCollectibles());

        // The total is the number of set bits in each level's mask, summed; 0b1011 has three.
        collectibles.AddCollectible(ELevels.LVL_FIRSTSTEPS, 0b1011);
        collectibles.AddCollectible(ELevels.LVL_DEADHAND, ECharacters.CHAR_NULAN);
        // Adding Nulan twice to the same level still sets only one bit.
        collectibles.AddCollectible(ELevels.LVL_DEADHAND, ECharacters.CHAR_NULAN);
        // int.MinValue | 1 has the sign bit and the lowest bit set, which count as two, so a
        // negative mask is still counted bit by bit: 3 + 1 + 2.
        collectibles.AddCollectible(ELevels.LVL_CHUCKLES, int.MinValue | 1);

        Assert.Equal(3 + 1 + 2, collectibles.GetTotalNumberOfCollectibles());
    }

    [Fact]
    public void NewSaveStartsWithTheDefaultProgress()
    {
        SavedData_STEAM data = new SavedData_STEAM();

        // A new save unlocks hero and doppelganger, opens only the first level for hero, Nulan and
        // Haim, sets every volume to 0.5, and records no completed level.
        Assert.Equal(ECharacters.CHAR_HERO | ECharacters.CHAR_DOPPELGANGER, data.GetInfo<UnlockedCharactersInfo>().LUnlockedCharacter);
        UnlockedLevelsInfo levels = data.GetInfo<UnlockedLevelsInfo>();
        Assert.Single(levels.DicLevelUnlockedForCharacters);
        Assert.True(levels.IsStrictlyUnlocked(ELevels.LVL_FIRSTSTEPS, ECharacters.CHAR_HERO | ECharacters.CHAR_NULAN | ECharacters.CHAR_HAIM));
        Assert.False(levels.IsUnlocked(ELevels.LVL_FIRSTSTEPS, ECharacters.CHAR_DOPPELGANGER));
        Assert.Empty(data.GetInfo<CompletedLevelsInfo>().DicCompletedCharactersPerLevel);
        Assert.Equal(0, data.GetInfo<CrossCollectiblesInfo>().GetTotalNumberOfCollectibles());
        VolumeSettingsInfo volume = data.GetInfo<VolumeSettingsInfo>();
        foreach (var group in new[] { VolumeSettingsInfo.EVolumeGroups.VOL_MASTER, VolumeSettingsInfo.EVolumeGroups.VOL_SFX, VolumeSettingsInfo.EVolumeGroups.VOL_MUSIC })
            Assert.Equal(0.5f, volume.GetVolume(group));
        LastLvlCompletedInfo last = data.GetInfo<LastLvlCompletedInfo>();
        // There is one entry per playable character, each at LVL_UNDEFINED.
        Assert.Equal(3, last.DicCharLastLvlCompleted.Count);
        foreach (var character in new[] { ECharacters.CHAR_HERO, ECharacters.CHAR_NULAN, ECharacters.CHAR_HAIM })
            Assert.Equal(ELevels.LVL_UNDEFINED, last.GetLastLvlCompletedWith(character));
        Assert.Equal(ELevels.LVL_UNDEFINED, data.GetInfo<LastBonusLvlCompletedInfo>().LastBonusLvlCompleted);
    }

    [Fact]
    public void AnInfoMissingFromTheSaveIsAddedWithDefaultsAndAWarning()
    {
        SavedData_STEAM data = new SavedData_STEAM();
        // Removing the volume info gives a save that lacks one kind of info.
        data.InfoList.RemoveAll(info => info is VolumeSettingsInfo);
        VolumeSettingsInfo volume = null;

        string log = Log.Capture(() => volume = data.GetInfo<VolumeSettingsInfo>());

        // GetInfo then adds a default instance with a warning and returns that same instance on
        // later calls, which brings the list back to seven entries.
        Assert.Contains("Warning: SAVEDATA: Data of type SaveSystem.VolumeSettingsInfo is not in the save file.", log);
        Assert.Equal(0.5f, volume.GetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_MUSIC));
        Assert.Same(volume, data.GetInfo<VolumeSettingsInfo>());
        Assert.Equal(7, data.InfoList.Count);
    }

    [Fact]
    public void AnEmptyDictionaryElementIsReadPastLikeAFullOne()
    {
        // After MoveToContent and Read, the reader sits on the empty <d />. ReadXml must step past
        // it so the second call starts on the full <d>, and after that read the reader is left on
        // </r>.
        XmlReader reader = XmlReader.Create(new StringReader("<r><d /><d><item><k><int>1</int></k><v><int>2</int></v></item></d></r>"));
        reader.MoveToContent();
        reader.Read();
        XmlSerializableDictionary<int, int> empty = new XmlSerializableDictionary<int, int>();
        XmlSerializableDictionary<int, int> full = new XmlSerializableDictionary<int, int>();

        empty.ReadXml(reader);
        full.ReadXml(reader);

        Assert.Empty(empty);
        Assert.Equal(2, full[1]);
        Assert.Equal(XmlNodeType.EndElement, reader.NodeType);
    }

    [Fact]
    public void StrictUnlockNeedsEveryBitWhileUnlockNeedsAny()
    {
        UnlockedLevelsInfo levels = new UnlockedLevelsInfo();
        levels.AddCharacter(ELevels.LVL_DEADHAND, ECharacters.CHAR_HERO);
        levels.AddCharacter(ELevels.LVL_DEADHAND, ECharacters.CHAR_DOPPELGANGER);

        // Doppelganger was added, so the any-bit test passes; Nulan was not, so the strict test
        // fails.
        Assert.True(levels.IsUnlocked(ELevels.LVL_DEADHAND, ECharacters.CHAR_DOPPELGANGER | ECharacters.CHAR_NULAN));
        Assert.False(levels.IsStrictlyUnlocked(ELevels.LVL_DEADHAND, ECharacters.CHAR_DOPPELGANGER | ECharacters.CHAR_NULAN));
        Assert.True(levels.IsStrictlyUnlocked(ELevels.LVL_DEADHAND, ECharacters.CHAR_HERO | ECharacters.CHAR_DOPPELGANGER));
        Assert.False(levels.IsUnlocked(ELevels.LVL_DEADHAND, ECharacters.CHAR_NULAN));
        // A level with no entry is neither unlocked nor strictly unlocked.
        Assert.False(levels.IsUnlocked(ELevels.LVL_CHUCKLES, ECharacters.CHAR_HERO));
        Assert.False(levels.IsStrictlyUnlocked(ELevels.LVL_CHUCKLES, ECharacters.CHAR_HERO));
    }

    [Fact]
    public void VolumesAreClampedAndAMissingGroupGivesMinusOneWithAWarning()
    {
        VolumeSettingsInfo volume = new VolumeSettingsInfo();
        // Values are clamped to 0..1, so 1.7 becomes 1 and -0.3 becomes 0; a second set of the
        // same group replaces the first.
        volume.SetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_SFX, 1.7f);
        volume.SetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_MUSIC, -0.3f);
        volume.SetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_MASTER, 0.8f);
        volume.SetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_MASTER, 0.25f);
        float missing = 0;

        // VOL_NONE has no stored value, so GetVolume returns -1 and logs a warning.
        string log = Log.Capture(() => missing = volume.GetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_NONE));

        Assert.Equal(1f, volume.GetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_SFX));
        Assert.Equal(0f, volume.GetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_MUSIC));
        Assert.Equal(0.25f, volume.GetVolume(VolumeSettingsInfo.EVolumeGroups.VOL_MASTER));
        Assert.Equal(-1f, missing);
        Assert.Contains("Warning: VOLUMESETTINGS: Volume of type VOL_NONE not found.", log);
    }
}
