/*
 * Each test gets a fresh plugin object, built as in the example but with two placements, and only
 * Awake has been sent to it. The stubs' log lines go through Console, so the constructor redirects
 * Console into a StringWriter and the tests assert on that text or count lines in it. Reflection
 * reads the plugin's private requester map. Dispose undoes the console redirect and resets the
 * static state that the plugin and the stubs share. Parallel runs are disabled because every test
 * touches the same Console and the same statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PlayHaven;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds and starts the scripts as the example does; static state is reset after each test.
public class ScriptsTests : IDisposable
{
    /// <summary>
    /// This writer is restored in Dispose; otherwise later output would keep going into this test's
    /// StringWriter.
    /// </summary>
    readonly TextWriter standardOutput = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly GameObject pluginObject = new GameObject("PlayHavenPlugin");
    readonly PlayHavenManager manager;
    readonly PlayHavenPlugin plugin;

    public ScriptsTests()
    {
        // The redirect comes before Awake, so that everything logged from here on is captured.
        Console.SetOut(output);
        manager = pluginObject.AddComponent<PlayHavenManager>();
        plugin = pluginObject.AddComponent<PlayHavenPlugin>();
        GameObject requestPrefab = new GameObject("RequestPrefab");
        requestPrefab.AddComponent<PlayHavenContentRequester>();
        plugin.requestPrefab = requestPrefab;
        plugin.requests = new string[] { "main_menu", "level_end" };
        // Start is left to each test, so one test can call the plugin before Start and another can
        // disable the manager first.
        pluginObject.SendMessage("Awake");
    }

    public void Dispose()
    {
        Console.SetOut(standardOutput);
        Time.timeScale = 1;
        PlayHavenPlugin.canPauseGameplay = false;
        PlayHavenPlugin.instance = null;
        PlayHavenManager.Instance = null;
    }

    Dictionary<string, PlayHavenContentRequester> Requesters()
    {
        // The field is looked up by name; if it were renamed, GetField would give null and
        // GetValue would throw.
        FieldInfo field = typeof(PlayHavenPlugin).GetField("requestsDictionary", BindingFlags.Instance | BindingFlags.NonPublic);
        return (Dictionary<string, PlayHavenContentRequester>)field.GetValue(plugin);
    }

    int Interstitials(string location)
    {
        // Whole lines are compared, so "at main_menu" is counted but a longer location such as "at
        // main_menu2" is not.
        return output.ToString().Split(Environment.NewLine).Count(line => line == "Chartboost: interstitial at " + location);
    }

    [Fact]
    public void StartSetsKeysAndMakesOneRequesterPerPlacement()
    {
        // The manager is disabled before Start, so the assertion below can show that Start
        // re-enables it.
        manager.enabled = false;
        pluginObject.SendMessage("Start");

        Assert.Contains("keys set, token YOUR_PLAYHAVEN_TOKEN, secret YOUR_PLAYHAVEN_SECRET", output.ToString());
        Assert.True(manager.enabled);
        // Assert.Equal compares the sequences in order, so the keys must come out in the same
        // order as plugin.requests.
        Assert.Equal(plugin.requests, Requesters().Keys);
        foreach (KeyValuePair<string, PlayHavenContentRequester> entry in Requesters())
        {
            Assert.Equal(entry.Key + "_PlayHavenContentRequester", entry.Value.gameObject.name);
            Assert.Same(plugin.transform, entry.Value.transform.parent);
            Assert.Equal(entry.Key, entry.Value.placement);
        }

        // A second plugin object is started. The stub Destroy only deactivates, so activeSelf
        // being false is how a destroyed duplicate shows up here.
        GameObject duplicate = new GameObject("PlayHavenPlugin");
        duplicate.AddComponent<PlayHavenManager>();
        duplicate.AddComponent<PlayHavenPlugin>();
        duplicate.SendMessage("Start");
        Assert.Same(plugin, PlayHavenPlugin.instance);
        Assert.False(duplicate.activeSelf);
    }

    [Fact]
    public void NoContentShowsChartboostAtThePlacement()
    {
        pluginObject.SendMessage("Start");
        plugin.Request("main_menu");
        Assert.Contains("for placement main_menu", output.ToString());
        // Update dismisses every queued id with NoContent, and exactly one interstitial is
        // expected at that placement.
        pluginObject.SendMessage("Update");
        Assert.Equal(1, Interstitials("main_menu"));
    }

    [Fact]
    public void RewardShowsChartboostAtNext()
    {
        pluginObject.SendMessage("Start");
        plugin.Request("main_menu", "level_end");
        // The delegate is invoked directly, so it throws NullReferenceException unless Start
        // subscribed a handler.
        manager.OnRewardGiven(Requesters()["main_menu"].RequestId, new Reward());
        Assert.Equal(1, Interstitials("level_end"));
    }

    [Fact]
    public void DisplayedContentPausesOnlyWhenAllowedAndDismissingResumes()
    {
        pluginObject.SendMessage("Start");
        // With canPauseGameplay still false, displaying content must leave timeScale at 1.
        manager.OnDidDisplayContent(1);
        Assert.Equal(1, Time.timeScale);

        PlayHavenPlugin.canPauseGameplay = true;
        manager.OnDidDisplayContent(1);
        Assert.Equal(0, Time.timeScale);
        manager.OnDismissContent(1, DismissType.Closed);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MoreGamesShowsTheWidgetAndDismissingItResumes()
    {
        pluginObject.SendMessage("Start");
        plugin.MoreGames();
        Assert.Contains("cross-promotion widget shown", output.ToString());

        // timeScale is set to 0 by hand so that the handler setting it back to 1 can be observed.
        Time.timeScale = 0;
        manager.OnDismissCrossPromotionWidget();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DisableMeHidesAfterDisapearTime()
    {
        GameObject gameObject = new GameObject("DisableMe");
        gameObject.AddComponent<DisableMe>();
        gameObject.SendMessage("Start");
        // 150 steps are 3.00 s at the stub's fixedDeltaTime of 0.02. The object must still be
        // active after them, and the 151st step must hide it.
        for (int step = 0; step < 150; step++)
        {
            gameObject.SendMessage("FixedUpdate");
        }
        Assert.True(gameObject.activeSelf);

        gameObject.SendMessage("FixedUpdate");
        Assert.False(gameObject.activeSelf);
    }

    [Fact]
    public void ContentErrorShowsChartboostAtThePlacement()
    {
        pluginObject.SendMessage("Start");
        plugin.Request("main_menu");
        // The error code and the description are arbitrary; only the request id matters here.
        manager.OnErrorContentRequest(Requesters()["main_menu"].RequestId, new Error { code = 500, description = "failed" });
        Assert.Equal(1, Interstitials("main_menu"));
    }

    [Fact]
    public void UnknownPlacementRequestsNothing()
    {
        pluginObject.SendMessage("Start");
        plugin.Request("shop");
        // For an unknown placement, the single-placement Request is expected to log and send
        // nothing. The two-placement overload is expected to throw instead.
        Assert.Contains("Playhaven no key", output.ToString());
        Assert.DoesNotContain("for placement", output.ToString());
        Assert.Throws<KeyNotFoundException>(() => plugin.Request("shop", "main_menu"));
    }

    [Fact]
    public void BeforeStartRequestAndMoreGamesDoNothing()
    {
        // Start has not run, so no requesters exist yet; these calls must neither log nor throw.
        plugin.Request("main_menu");
        plugin.MoreGames();
        Assert.DoesNotContain("for placement", output.ToString());
        Assert.DoesNotContain("widget shown", output.ToString());
    }

    [Fact]
    public void RewardChainFiresOnceAndOnlyForItsRequest()
    {
        pluginObject.SendMessage("Start");
        plugin.Request("main_menu", "level_end");
        int requestId = Requesters()["main_menu"].RequestId;
        // requestId + 1 does not belong to the main_menu request, so no interstitial may follow.
        // Of the two matching rewards below, only the first may show one.
        manager.OnRewardGiven(requestId + 1, new Reward());
        Assert.Equal(0, Interstitials("level_end"));

        manager.OnRewardGiven(requestId, new Reward());
        manager.OnRewardGiven(requestId, new Reward());
        Assert.Equal(1, Interstitials("level_end"));
    }

    [Fact]
    public void RepeatedRequestsKeepOneSubscription()
    {
        pluginObject.SendMessage("Start");
        plugin.Request("main_menu");
        plugin.Request("main_menu");
        // RequestId comes from ++lastRequestId, so the first id is 1 and 0 matches no request. One
        // interstitial is still expected, so the dismissal handler is not filtered by id, and two
        // Requests must not subscribe it twice.
        manager.OnDismissContent(0, DismissType.NoContent);
        Assert.Equal(1, Interstitials("main_menu"));
    }
}
