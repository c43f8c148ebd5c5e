/*
 * Checks the scene and game data assets by writing their private serialized fields with Host.Set
 * and reading back the results: character lists folded into bit masks, exact-match character
 * validity, levels unlocked by collectible count, and the slider-to-decibel curve.
 */
using System.Collections.Generic;
using FearfulSymmetry;
using UnityEngine;
using Xunit;

public class GameDataTests
{
    [Fact]
    public void SceneMasksOrTheListedCharactersAndCollectiblesMatchAnyBit()
    {
        SceneDataScript scene = ScriptableObject.CreateInstance<SceneDataScript>();
        // Before any list is written, the selectable mask already holds hero, Nulan and Haim.
        Assert.Equal(ECharacters.CHAR_HERO | ECharacters.CHAR_NULAN | ECharacters.CHAR_HAIM, scene.SelectableCharachtersMask());
        // The list repeats CHAR_HERO; OR-ing the entries makes the duplicate harmless.
        Host.Set(scene, "m_eSelectableCharachters", new[] { ECharacters.CHAR_HERO, ECharacters.CHAR_HAIM, ECharacters.CHAR_HERO });
        Host.Set(scene, "m_eCharachtersCollectibles", new[] { ECharacters.CHAR_NULAN });

        Assert.Equal(ECharacters.CHAR_HERO | ECharacters.CHAR_HAIM, scene.SelectableCharachtersMask());
        Assert.Equal(ECharacters.CHAR_NULAN, scene.CharachtersCollectiblesMask());
        // Any shared bit is enough: Nulan plus hero matches a Nulan-only collectible mask, while
        // hero alone does not.
        Assert.True(scene.ContainsCollectibleFor(ECharacters.CHAR_NULAN | ECharacters.CHAR_HERO));
        Assert.False(scene.ContainsCollectibleFor(ECharacters.CHAR_HERO));

        Host.Set(scene, "m_eCharachtersCollectibles", new ECharacters[0]);
        Assert.Equal(ECharacters.CHAR_NONE, scene.CharachtersCollectiblesMask());
        // An empty list gives CHAR_NONE, which no query matches, not even CHAR_ANY.
        Assert.False(scene.ContainsCollectibleFor(ECharacters.CHAR_ANY));
    }

    [Fact]
    public void ACharacterIsValidOnlyWhenListedExactly()
    {
        SceneDataScript scene = ScriptableObject.CreateInstance<SceneDataScript>();
        Host.Set(scene, "m_eSelectableCharachters", new[] { ECharacters.CHAR_HERO, ECharacters.CHAR_HAIM });

        Assert.True(scene.IsCharachterValid(ECharacters.CHAR_HAIM));
        Assert.False(scene.IsCharachterValid(ECharacters.CHAR_NULAN));
        // Validity compares against each listed value, so the union of two listed characters is
        // not valid itself.
        Assert.False(scene.IsCharachterValid(ECharacters.CHAR_HERO | ECharacters.CHAR_HAIM));
    }

    [Fact]
    public void EveryLevelWhoseCollectibleThresholdIsMetUnlocks()
    {
        FearfulSymmetryGameDataScript data = ScriptableObject.CreateInstance<FearfulSymmetryGameDataScript>();
        Host.Set(data, "m_lLevelsCollectibleDependant", new List<PairLevelIDCollectiblesToUnlock>
        {
            new PairLevelIDCollectiblesToUnlock { m_eLevelID = ELevels.LVL_DEADHAND, m_iNumberOfCollectiblesRequired = 3 },
            new PairLevelIDCollectiblesToUnlock { m_eLevelID = ELevels.LVL_CHUCKLES, m_iNumberOfCollectiblesRequired = 10 },
            new PairLevelIDCollectiblesToUnlock { m_eLevelID = ELevels.LVL_BURNINGFEET, m_iNumberOfCollectiblesRequired = 0 },
        });

        // A level unlocks once the count reaches its requirement: 2 unlocks only the level needing
        // 0, 3 adds the one needing 3, and 10 unlocks all three. The results keep the list's
        // order, not the order of the requirements.
        Assert.Equal(new[] { ELevels.LVL_BURNINGFEET }, data.CheckForUnlockOfCollectiblesDependantLevels(2));
        Assert.Equal(new[] { ELevels.LVL_DEADHAND, ELevels.LVL_BURNINGFEET }, data.CheckForUnlockOfCollectiblesDependantLevels(3));
        Assert.Equal(new[] { ELevels.LVL_DEADHAND, ELevels.LVL_CHUCKLES, ELevels.LVL_BURNINGFEET }, data.CheckForUnlockOfCollectiblesDependantLevels(10));
    }

    [Fact]
    public void TheVolumeSliderMapsToDecibelsThroughTheCurve()
    {
        FearfulSymmetryGameDataScript data = ScriptableObject.CreateInstance<FearfulSymmetryGameDataScript>();
        // At its keyframes the curve returns their exact values, so 0, 0.5 and 1 map to -80, -10
        // and 0.
        Host.Set(data, "m_mapSliderValueToVolumeDB", new AnimationCurve(new Keyframe(0, -80), new Keyframe(0.5f, -10), new Keyframe(1, 0)));

        Assert.Equal(-80f, data.AudioFrom01ToDB(0));
        Assert.Equal(-10f, data.AudioFrom01ToDB(0.5f));
        Assert.Equal(0f, data.AudioFrom01ToDB(1));
    }
}
