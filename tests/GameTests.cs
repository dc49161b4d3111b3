/*
 * Drives the game scene through text commands and checks event spawning, planet damage, repairs,
 * continent resources, losing and the calendar, using the returned screen text and component
 * fields. Play boots the game and presses Play. Events gathers every object tagged Event. Calm
 * also zeroes the first event's impacts, so the planet only changes when a test sets its values.
 * Tests write public component fields directly between commands, so each check depends on wait
 * lengths chosen around spawn, hit and regrowth timings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Returns the Event component of every scene object tagged "Event", in the order Engine.Scene
    /// enumerates them; tests that index [0] or [1] rely on that order.
    /// </summary>
    public static List<Event> Events()
    {
        return Engine.Scene.Where(obj => obj.tag == "Event").Select(obj => obj.GetComponent<Event>()).ToList();
    }

    /// <summary>
    /// The returned string is the screen after pressing Play, which tests search for HUD and news
    /// lines.
    /// </summary>
    public static string Play()
    {
        Game.Boot();
        return Game.Command("press Play");
    }

    /// <summary>
    /// GameObject.Find returns null when no active object has the name, so a wrong name fails with
    /// a null reference rather than an assertion.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    // The game scene with its first event made harmless before it lands, so only the test moves the world.
    static PlanetHealth Calm()
    {
        Play();
        // Single throws if a second event has already spawned, so this must run straight after
        // Play.
        Event first = Events().Single();
        first.PopImpact = first.TempImpact = first.OzoneImpact = 0;
        return Find<PlanetHealth>("WorldAnchor");
    }

    [Fact]
    public void AnEventLandsOnTheFirstFreeNodeEverySpawnTime()
    {
        string screen = Play();
        Event first = Events().Single();
        Continent continent = first.GetComponentInParent<Continent>();
        Assert.Contains("News: " + first.EventDesc + " " + continent.name + "! |", screen);
        // The first event takes the first spawn node and marks it Active and counts on its
        // continent.
        Assert.Equal("Node 1", first.transform.parent.name);
        Assert.True(first.GetComponentInParent<SpawnNodes>().Active);
        Assert.Equal(1, continent.ActiveEvents);
        // The two waits bracket the second spawn: still one event at 5.9 seconds, two by 6.1.
        Game.Command("wait 5.9");
        Assert.Single(Events());
        Game.Command("wait 0.2");
        Assert.Equal(2, Events().Count);
    }

    [Fact]
    public void AContinentHoldsAtMostMaxEvents()
    {
        Play();
        EventManager manager = Find<EventManager>("EventManager");
        // With a spawn attempt every 0.02 seconds, 9 seconds is far more than needed to reach the
        // cap, so the count settles at 14.
        manager.EventSpawnTime = 0.02f;
        Game.Command("wait 9");
        Assert.Equal(14, Events().Count);
        // Index 2 of each continent's spawn nodes stays inactive on every continent once the cap
        // is reached.
        Assert.All(manager.Continents, continent => Assert.False(continent.SpawnNodes[2].GetComponent<SpawnNodes>().Active));
    }

    [Fact]
    public void AnEventHitsOnSpawnAndEveryIntervalScaledByItsMod()
    {
        Play();
        PlanetHealth planet = Find<PlanetHealth>("WorldAnchor");
        // Zeroing the planet's own deltas leaves only the event's hits to measure.
        planet.PopDelta = planet.TempDelta = planet.OzoneDelta = 0;
        float population = planet.Population, temperature = planet.SurfaceTemperature, ozone = planet.OzoneIntegrity;
        Event hit = Events().Single();
        float pop = hit.PopImpact = 1000000, temp = hit.TempImpact = 0.1f, ozoneHit = hit.OzoneImpact = 0.01f;
        hit.PopMod = hit.TempMod = hit.OzoneMod = 2;
        Game.Command("wait 0.02");
        // Population tolerance is 1000 because a float near 7e9 has a spacing of 512, so exact
        // equality cannot hold.
        Assert.Equal(population - pop, planet.Population, 1000.0);
        Assert.Equal(temperature + temp, planet.SurfaceTemperature, 0.0001);
        Assert.Equal(ozone - ozoneHit, planet.OzoneIntegrity, 0.0001);
        // By 2.12 seconds the totals reach four single hits: 4,000,000 people, +0.4 degrees and
        // -0.04 ozone.
        Game.Command("wait 2.1");
        Assert.Equal(population - pop * 4, planet.Population, 1000.0);
        Assert.Equal(temperature + temp * 4, planet.SurfaceTemperature, 0.0001);
        Assert.Equal(ozone - ozoneHit * 4, planet.OzoneIntegrity, 0.0001);
    }

    [Fact]
    public void ClickingAnEventFocusesItUntilTheBackgroundOrPlanetIsClicked()
    {
        Play();
        Event first = Events().Single();
        Assert.Contains("[Info] " + first.EventInfoDesc + " | Cost: " + first.RepairCost + " | Population: ", Game.Command("click " + first.name));
        Game.Command("wait 6");
        // Six seconds in, the open panel is expected to have turned to 180 degrees about y.
        Assert.Equal(180, GameObject.Find("InfoPanel(Clone)").transform.eulerAngles.y, 0.01);
        Event second = Events()[1];
        // The continent/node/event path picks out the second event's object for the click command.
        string path = second.GetComponentInParent<Continent>().name + "/" + second.transform.parent.name + "/" + second.name;
        Game.Command("click " + path);
        // Single also asserts that only one EventInfo object exists, now parented under the second
        // event's InfoPoint.
        Assert.Equal(second.InfoPoint, Engine.Scene.Single(obj => obj.tag == "EventInfo").transform.parent);
        Assert.DoesNotContain("[Info]", Game.Command("click Background"));
        Assert.Contains("[Info]", Game.Command("click " + path));
        Assert.DoesNotContain("[Info]", Game.Command("click Planet"));
    }

    /// <summary>
    /// A positive population impact is printed as its number, a temperature sign as + or -, and any
    /// zero impact as N/A.
    /// </summary>
    [Theory]
    [InlineData(5, 0.1f, 0.01f, "Population: 5 | Temperature: + | Ozone: -")]
    [InlineData(0, -0.1f, 0, "Population: N/A | Temperature: - | Ozone: N/A")]
    [InlineData(0, 0, 0, "Population: N/A | Temperature: N/A | Ozone: N/A")]
    public void TheInfoPanelNamesEachImpact(float pop, float temp, float ozone, string rows)
    {
        // Calm keeps the first event from hitting, so only the impacts set below shape the panel
        // text.
        Calm();
        Event first = Events().Single();
        first.PopImpact = pop;
        first.TempImpact = temp;
        first.OzoneImpact = ozone;
        Assert.Contains(rows, Game.Command("click " + first.name));
    }

    [Fact]
    public void ClickingTheOpenPanelRepairsWhenTheContinentCanPay()
    {
        Play();
        Event fire = Events().Single();
        Continent continent = fire.GetComponentInParent<Continent>();
        SpawnNodes node = fire.GetComponentInParent<SpawnNodes>();
        Game.Command("click " + fire.name);
        float resources = continent.Resources;
        string screen = Game.Command("click InfoPanel(Clone)");
        // The 0.31 tolerance covers one 0.3 regrowth step that may fall inside the click.
        Assert.Equal(resources - fire.RepairCost, continent.Resources, 0.31);
        Assert.False(node.Active);
        Assert.Equal(0, continent.ActiveEvents);
        Assert.Empty(Events());
        Assert.DoesNotContain("[Info]", screen);
        Assert.Contains("Sounds: RepairSource", screen);
    }

    [Fact]
    public void ARepairTheContinentCannotPayChangesNothing()
    {
        Play();
        Event fire = Events().Single();
        Continent continent = fire.GetComponentInParent<Continent>();
        Game.Command("click " + fire.name);
        // One unit short of the cost makes the repair unaffordable, so the panel stays open and no
        // repair sound plays.
        continent.Resources = fire.RepairCost - 1;
        string screen = Game.Command("click InfoPanel(Clone)");
        Assert.Equal(fire.RepairCost - 1, continent.Resources, 0.31);
        Assert.Single(Events());
        Assert.Equal(1, continent.ActiveEvents);
        Assert.Contains("[Info]", screen);
        Assert.DoesNotContain("RepairSource", screen);
    }

    [Fact]
    public void ContinentsStartHalfFullAndRegrowEvery17Steps()
    {
        Play();
        Continent[] continents = Find<EventManager>("EventManager").Continents;
        // Each continent starts at half its cap; a cap of 2000 would start at 1000.
        Assert.All(continents, continent => Assert.InRange(continent.MaxResources, 1250, 3725));
        Assert.All(continents, continent => Assert.Equal(continent.MaxResources / 2, continent.Resources));
        float start = continents[0].Resources;
        // No regrowth by 0.3 seconds, then +0.3 by 0.32 seconds.
        Game.Command("wait 0.3");
        Assert.Equal(start, continents[0].Resources);
        Game.Command("wait 0.02");
        Assert.Equal(start + 0.3f, continents[0].Resources, 0.001);
    }

    [Fact]
    public void RegrowthStopsAtTheCap()
    {
        Play();
        Continent asia = Find<Continent>("Asia");
        // Starting 0.1 below the cap, a 0.3 step would overshoot, yet the value must end exactly
        // at MaxResources.
        asia.Resources = asia.MaxResources - 0.1f;
        Game.Command("wait 1");
        Assert.Equal(asia.MaxResources, asia.Resources);
    }

    [Fact]
    public void ClickingAContinentOrItsEventShowsItsResources()
    {
        Play();
        Game.Command("click Asia");
        // The continent readout shows on the following wait's screen, with resources rounded by
        // Mathf.Round.
        Assert.Contains("Continent: Asia | ResourceBar: 50% | Resources: " + Mathf.Round(Find<Continent>("Asia").Resources) + "\n", Game.Command("wait 0.02"));
        Event first = Events().Single();
        Game.Command("click " + first.name);
        Assert.Contains("Continent: " + first.GetComponentInParent<Continent>().name + " |", Game.Command("wait 0.02"));
        Game.Command("click Planet");
        // After clicking the planet, the readout shows an empty name, a full bar and the literal
        // word Resources.
        Assert.Contains("Continent:  | ResourceBar: 100% | Resources: Resources", Game.Command("wait 0.02"));
    }

    [Fact]
    public void TheGameIsLostWhenTheWorldGivesOut()
    {
        Play();
        // Left alone for 180 seconds the world gives out; afterwards clicks open no panel and the
        // event count stays fixed.
        string screen = Game.Command("wait 180");
        Assert.Contains("[GameOver] Time: ", screen);
        Assert.DoesNotContain("[HUD]", screen);
        Assert.Contains("LoseSource", screen);
        int events = Events().Count;
        Assert.DoesNotContain("[Info]", Game.Command("click " + Events()[0].name));
        Game.Command("wait 10");
        Assert.Equal(events, Events().Count);
    }

    [Theory]
    [InlineData(-5, 14.7f, 0.5f, "Population: 0 | Temperature: 14.7°C | Ozone: 50%")]
    [InlineData(7e9f, 8.8f, 0.5f, "Population: 7000000000 | Temperature: 8.8°C | Ozone: 50%")]
    [InlineData(7e9f, 19, 0.5f, "Population: 7000000000 | Temperature: 19.0°C | Ozone: 50%")]
    [InlineData(7e9f, 14.7f, -0.2f, "Population: 7000000000 | Temperature: 14.7°C | Ozone: 0%")]
    public void EachLoseConditionOpensTheLoseScreenWithClampedValues(float pop, float temp, float ozone, string ends)
    {
        PlanetHealth planet = Calm();
        planet.Population = pop;
        planet.SurfaceTemperature = temp;
        planet.OzoneIntegrity = ozone;
        string screen = Game.Command("wait 0.02");
        // The lose screen reports the calendar time reached at that step together with the final
        // values.
        Assert.Contains("[GameOver] Time: 1 Years  1 Months | " + ends + " | (Menu)", screen);
        Assert.DoesNotContain("[HUD]", screen);
    }

    [Fact]
    public void RecoveryIsSlowAndStopsAtTheStartValues()
    {
        PlanetHealth planet = Calm();
        planet.Population = 6e9f;
        planet.OzoneIntegrity = 0.5f;
        // In 1.1 seconds recovery adds 1,000,000 people (6e9 to 6.001e9) and 0.001 ozone.
        Game.Command("wait 1.1");
        Assert.Equal(6.001e9, planet.Population, 1000.0);
        Assert.Equal(0.501, planet.OzoneIntegrity, 0.0001);
        // A step that would pass the start values of 7e9 people or 1.0 ozone leaves the value
        // exactly as it was.
        planet.Population = 7e9f - 500000;
        planet.OzoneIntegrity = 0.9995f;
        Game.Command("wait 1.1");
        Assert.Equal(7e9f - 500000, planet.Population);
        Assert.Equal(0.9995f, planet.OzoneIntegrity);
    }

    [Fact]
    public void TheCalendarCountsMonths()
    {
        Play();
        Assert.Contains("Calendar: Year 1 : Month 3 |", Game.Command("wait 1.4"));
    }

    [Fact]
    public void MonthTwelveRollsIntoTheNextYear()
    {
        Play();
        Timer timer = Find<Timer>("Timer");
        timer.Months = 12;
        // Setting FloatTimer just short of a month boundary puts the rollover inside the
        // 0.04-second wait, turning month 12 into Month 1 of Year 2.
        timer.FloatTimer = 1.95f;
        Assert.Contains("Calendar: Year 2 : Month 1 |", Game.Command("wait 0.04"));
    }
}
