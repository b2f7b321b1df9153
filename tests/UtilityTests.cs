/*
 * Checks that Interop raises each event for its handlers, and that ValriroUtil counts active named
 * children, formats seconds, limits cars by map and loads vehicle prefabs.
 */
using System;
using UnityEngine;
using Xunit;

public class UtilityTests : GameTest
{
    [Fact]
    public void InteropRaisesEachEventForItsSubscribers()
    {
        int full = 0, on = 0, off = 0;
        EventHandler f = (s, e) => full++, a = (s, e) => on++, d = (s, e) => off++;
        // This call comes before any handler is attached, so it must not be counted; full ends at
        // 1.
        Interop.EnableFullScreen();
        Interop.showFullScreen += f;
        Interop.AdDuplexEnabled += a;
        Interop.AdDuplexDisabled += d;
        Interop.EnableFullScreen();
        Interop.EnableAdDuplex();
        Interop.DisableAdDuplex();
        // Each disable call raises the event again, so off reaches 2.
        Interop.DisableAdDuplex();
        Interop.showFullScreen -= f;
        Interop.AdDuplexEnabled -= a;
        Interop.AdDuplexDisabled -= d;
        Assert.Equal((1, 1, 2), (full, on, off));
    }

    [Fact]
    public void ValriroUtilCountsFormatsLimitsAndLoads()
    {
        var root = new GameObject("Root");
        foreach (var name in new[] { "A", "A", "A", "B" }) new GameObject(name).transform.SetParent(root.transform);
        // Deactivating one "A" leaves two active ones, which Listchild is expected to count.
        root.transform.GetChild(1).gameObject.SetActive(false);
        Assert.Equal(2, ValriroUtil.Listchild(root, "A"));
        // 3725.5 seconds is 1 hour, 2 minutes, 5 seconds and 500 milliseconds.
        Assert.Equal("1:02:05:500", ValriroUtil.secondToText(3725.5f));
        Assert.Equal(8, ValriroUtil.maxCar());
        Global.sMap = 93;
        // Once sMap is 93, the car limit drops from 8 to 1.
        Assert.Equal(1, ValriroUtil.maxCar());
        Assert.NotNull(ValriroUtil.getPrefab("Vehicles/3").GetComponent<CarSprite>());
        Assert.Null(ValriroUtil.getPrefab("Vehicles/10"));
    }
}
