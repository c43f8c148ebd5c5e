/*
 * Checks LocalizationManager's text loader by writing throwaway files into StreamingAssets and
 * reading keys back through the static GetLocalizedValue, capturing each load's log. All tests
 * share one manager, and each load replaces what the previous one left.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    /// <summary>
    /// Reuses an existing instance if there is one, and otherwise creates one on first use.
    /// </summary>
    private static readonly Lazy<LocalizationManager> ms_manager = new Lazy<LocalizationManager>(() =>
        LocalizationManager.Instance ?? new GameObject("LocalizationTests").AddComponent<LocalizationManager>());

    /// <summary>
    /// Writes the lines to a uniquely named file in StreamingAssets, loads it and deletes it.
    /// </summary>
    private static string Load(params string[] lines)
    {
        // A fresh file name per call keeps loads from colliding, and the file is deleted even when
        // loading throws.
        string sName = "LocalizationTests_" + Guid.NewGuid().ToString("N") + ".txt";
        string sPath = Path.Combine(Application.streamingAssetsPath, sName);
        File.WriteAllLines(sPath, lines);
        try { return Log.Capture(() => ms_manager.Value.LoadLocalizedText(sName)); }
        finally { File.Delete(sPath); }
    }

    [Fact]
    public void TheFirstCommaSplitsAndLinesWithoutACommaAreSkipped()
    {
        // Each line splits at its first comma only, so the value keeps "Hello, world". The two
        // lines without a comma, one of them empty, are each logged as unparsable, which leaves
        // three entries.
        string log = Load("title,Hello, world", "no comma here", "", "empty,", "last,one");

        Assert.Equal("Hello, world", LocalizationManager.GetLocalizedValue("title"));
        Assert.Equal("", LocalizationManager.GetLocalizedValue("empty"));
        Assert.Equal("one", LocalizationManager.GetLocalizedValue("last"));
        Assert.Equal(2, ExampleRun.Count(log, "Unable to parse key/value"));
        Assert.Contains("dictionary contains: 3 entries", log);
    }

    [Fact]
    public void DuplicateKeysKeepTheFirstAndAMissingKeyGivesTheNotFoundText()
    {
        // The second load replaces the first, so "gone" is no longer found.
        Load("gone,from the first file");
        string log = Load("key,first", "other,value", "key,second");

        Assert.Equal("first", LocalizationManager.GetLocalizedValue("key"));
        Assert.Contains("Error: LOCALIZATIONMANAGER: Found duplicate key", log);
        Assert.Equal("<Localized text not found>", LocalizationManager.GetLocalizedValue("gone"));
        // A key containing a comma can never be defined, because the split happens at its first
        // comma.
        Assert.Equal("<Localized text not found>", LocalizationManager.GetLocalizedValue("never,defined"));
    }

    [Fact]
    public void TheGamesLanguageFileLoadsWithoutErrors()
    {
        string log = Log.Capture(() => ms_manager.Value.LoadLocalizedText("Language_eng.txt"));

        Assert.DoesNotContain("Error: ", log);
        Assert.Contains("LOCALIZATIONMANAGER: Data loaded", log);
        Assert.Equal("Press start", LocalizationManager.GetLocalizedValue("UI_PressStart"));
    }
}
