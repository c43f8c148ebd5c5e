using UnityEngine;
using Xunit;

public class SafeAreaTests
{
    private static void HoldCombo(bool held)
    {
        foreach (string button in new[] { "Fire1", "Fire2", "Fire3", "Jump" })
            Host.HoldButton(button, held);
    }

    [Fact]
    public void TheButtonComboTogglesTheSafeAreaBoxes()
    {
        GameObject go = new GameObject("SafeArea");
        go.AddComponent<SafeArea.SafeAreaMain>().m_Platform = SafeArea.Platforms.Native1080p;
        new GameObject("SafeAreaView").transform.SetParent(go.transform);
        go.transform.GetChild(0).gameObject.AddComponent<SafeArea.SafeAreaGame>();

        Host.Step();
        Assert.DoesNotContain("GUI box", Host.Screen());

        HoldCombo(true);
        Host.Step();
        Host.Step();
        string screen = Host.Screen();
        Assert.Contains("GUI box \"Action Safe Area\" (64, 32, 1792, 1016)", screen);
        Assert.Contains("GUI box \"Title Safe Area\" (100, 40, 1720, 1000)", screen);

        HoldCombo(false);
        Host.Step();
        HoldCombo(true);
        Host.Step();
        Assert.DoesNotContain("GUI box", Host.Screen());

        HoldCombo(false);
        Object.Destroy(go);
        Host.Step();
    }
}
