/*
 * Plays the game through Example and checks one behaviour per test. Game builds a fresh Example,
 * presses start and feeds commands. Each test then reads or sets Example's fields directly between
 * runs, so a value can be set without input. Fresh state depends on Example's constructor and on
 * Load destroying the previous scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, played through the example's scenes. The engine's state is static, so the tests
// stay in one class, which xunit runs one test at a time.
public class GameTests
{
    private static Example Game(params string[] commands)
    {
        Example game = new Example();
        // Pressing start first puts every game in scene 2 with no frame run yet; its scripts Start
        // on the first "run".
        foreach (string command in commands.Prepend("button start"))
            game.Command(command);
        return game;
    }

    /// <summary>A game whose parts no longer wear, the regulator held at the given level.</summary>
    private static Example GameWithRegulatorAt(float level)
    {
        // One frame lets every script Start before the levels are set.
        Example game = Game("run 1");
        foreach (Repairable part in game.parts)
            part.decayRate = 0;
        game.parts[2].repairLevel = level;
        return game;
    }

    [Fact]
    public void Fly_ThrustMovesTheBodyAndDiagonalsAreNotStronger()
    {
        // Holding d and w for 60 frames should give a speed of about 20 with x equal to y. A
        // diagonal is therefore no faster than one key, and the body moves more than 5 units each
        // way.
        Example game = Game("keys d w", "run 60");
        Assert.Equal(20, game.body.velocity.magnitude, 0.3);
        Assert.Equal(game.body.velocity.x, game.body.velocity.y, 0.1);
        Assert.True(game.body.position.x > 5 && game.body.position.y > 5);
    }

    [Fact]
    public void Aim_TurnsTheTorsoTowardTheCursorAndStopsItsSpin()
    {
        // Pixel (400, 400) is one unit above the camera centre, so the torso should face 90
        // degrees. Pixel (400, 200) is one unit below, giving 270.
        Example game = Game("mouse 400 400 right", "run 1");
        Transform torso = game.player.transform.GetChild(0);
        Assert.Equal(90, torso.eulerAngles.z, 1.0);
        game.body.angularVelocity = 5;
        game.Command("mouse 400 200 right");
        game.Command("run 1");
        Assert.Equal(270, torso.eulerAngles.z, 1.0);
        Assert.Equal(0, game.body.angularVelocity);
    }

    [Fact]
    public void Repair_InReachRestoresThePartAndOutOfReachDoesNothing()
    {
        // Pixel 700 lies 3 units right, on the leak at (3, 0), while the player stays at the
        // origin. Half a second of decay at 2 per second leaves 99 and plays no player sound.
        Example game = Game("mouse 700 300 left", "run 30");
        Repairable leak = game.parts[0];
        Assert.Equal(99, leak.repairLevel, 0.01);
        Assert.DoesNotContain("Player", game.sounds);

        leak.repairLevel = 50;
        // At 2.5 units the player is within reach: the part shows "cracked" at 50 and the player's
        // sound starts.
        game.body.position = new Vector2(2.5f, 0);
        game.Command("run 1");
        Assert.Equal("cracked", leak.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("Player", game.sounds);
        // Seven seconds bring the leak back to 100. A restored part then stops decaying and its
        // leak sound stops.
        game.Command("run 420");
        Assert.Equal(100, leak.repairLevel);
        Assert.Equal(0, leak.decayRate);
        Assert.Equal("whole", leak.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(game.leakSound.IsPlaying());
    }

    [Fact]
    public void Wear_PartsDecayPlayTheirBreakSoundOnceAndShowTheSpriteForTheirLevel()
    {
        Example game = Game("run 1");
        // On the first frame Start plays each part's emitter and the leak hole's emitter, in that
        // order.
        Assert.Equal(new[] { "Leak", "Leak hole", "Light", "Regulator" }, game.sounds);
        game.Command("run 900");
        // These 901 frames, about 15 s, at rates 2, 3 and 1 leave 70, 55 and 85, and no break
        // sound plays again.
        Assert.Equal(new[] { 70f, 55, 85 }, game.parts.Select(p => MathF.Round(p.repairLevel)));
        Assert.Equal(new[] { "whole", "cracked", "whole" }, game.parts.Select(p => p.GetComponent<SpriteRenderer>().sprite.name));
        Assert.All(game.sounds, sound => Assert.Equal("Atmosphere", sound));
        Assert.Equal(1.5, game.lamp.intensity, 0.001);
        // Level 20 is below the 30 threshold, so the regulator shows "wrecked".
        game.parts[2].repairLevel = 20;
        game.Command("run 1");
        Assert.Equal("wrecked", game.parts[2].GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void Leak_PullsBodiesDrainsPressureAndSoundsUntilRepaired()
    {
        Example game = Game("run 1");
        // A wrecked leak should push the body toward positive x and bring pressure to 0.8 within
        // one second.
        game.parts[0].repairLevel = 0;
        game.Command("run 60");
        Assert.True(game.body.velocity.x > 0.5);
        Assert.Equal(0.8, game.room.pressure, 0.02);
        Assert.True(game.leakSound.IsPlaying());
        // The leak sound's volume should be the pressure raised to the power 0.3.
        Assert.Equal(Math.Pow(game.room.pressure, 0.3), game.leakSound.parameters["Volume"], 0.01);

        game.parts[0].repair(100);
        Vector2 velocity = game.body.velocity;
        game.Command("run 2");
        Assert.False(game.leakSound.IsPlaying());
        // Two frames after the repair the velocity is unchanged, so the pull has stopped.
        Assert.Equal(velocity, game.body.velocity);
    }

    [Fact]
    public void Light_DimsByTheLastMatchingStepAndComesBackOnRestore()
    {
        Example game = Game("run 1");
        // Level 40 passes the 75 and 50 steps but not 25, so intensity is 2 × 0.5. A repair
        // restores 2 without a frame.
        game.parts[1].repairLevel = 40;
        game.Command("run 1");
        Assert.Equal(1.0, game.lamp.intensity, 0.001);
        game.parts[1].repair(100);
        Assert.Equal(2.0, game.lamp.intensity, 0.001);
    }

    [Fact]
    public void Regulator_RefillsPressureScaledByItsLevel()
    {
        Example game = GameWithRegulatorAt(50);
        game.room.pressure = 0.5f;
        game.Command("run 60");
        // At half level the regulator should add 0.05 pressure in one second, from 0.5 to 0.55.
        Assert.Equal(0.55, game.room.pressure, 0.002);
    }

    [Fact]
    public void Oxygen_DrainsFasterAsPressureFallsRefillsFromHalfAndSuffocationTakesHealth()
    {
        // With the regulator at 0 the pressure stays where it is set. One second each at pressure
        // 0, 0.36 and 1 should leave oxygen at 90, 82 and 100.
        Example game = GameWithRegulatorAt(0);
        foreach ((float pressure, float oxygen) in new[] { (0f, 90f), (0.36f, 82f), (1f, 100f) })
        {
            game.room.pressure = pressure;
            game.Command("run 60");
            Assert.Equal(oxygen, game.player.oxygen, 0.1);
        }

        game.room.pressure = 0;
        game.player.oxygen = 0;
        // With no oxygen, 590 frames, just under 10 s, cost no health; the next 130 frames should
        // take about 10.
        game.Command("run 590");
        Assert.Equal(100, game.player.health);
        game.Command("run 130");
        Assert.Equal(90, game.player.health, 0.5);
    }

    [Fact]
    public void Bars_FillFromHealthOxygenAndPressure()
    {
        Example game = Game("run 1");
        game.player.health = 40;
        game.player.oxygen = 25;
        game.room.pressure = 0.5f;
        game.Command("run 1");
        // The bars should show health / 100, oxygen / 100 and the pressure itself.
        Assert.Equal(0.4, game.bars[0].fillAmount, 0.001);
        Assert.Equal(0.25, game.bars[1].fillAmount, 0.001);
        Assert.Equal(0.5, game.bars[2].fillAmount, 0.01);
    }

    [Fact]
    public void Impact_BreaksEverythingKicksBodiesThenPushesThemBackAndTheSpinStops()
    {
        Example game = Game("run 1");
        game.parts[0].repair(100);
        game.parts[1].repair(100);
        game.Command("run 240");
        // After 240 frames the repaired leak has not decayed.
        Assert.Equal(100, game.parts[0].repairLevel);

        game.parts[2].repair(100);
        int frames = 0;
        while (game.parts[0].repairLevel > 0 && frames++ < 300)
            game.Command("run 1");
        // With all three parts repaired, the test expects an impact within 180 to 183 frames. It
        // wrecks every part and plays the explosion and eerie sounds.
        Assert.InRange(frames, 180, 183);
        Assert.All(game.parts, part => Assert.Equal(0, part.repairLevel));
        Assert.Contains("event:/Props/Explosion", game.sounds);
        Assert.Contains("event:/Sountrack/Eerie", game.sounds);
        // The kick should set the body's x velocity to the ship's collisionVelocity of 5.
        Assert.Equal(5, game.body.velocity.x, 0.01);

        game.Command("run 115");
        Assert.DoesNotContain("event:/Enemies/Alien", game.sounds);
        float settled = game.ship.transform.eulerAngles.z;
        game.Command("run 10");
        // The alien sound should fall between 115 and 125 frames after the impact.
        Assert.Contains("event:/Enemies/Alien", game.sounds);

        game.Command("run 110");
        Assert.Equal(settled, game.ship.transform.eulerAngles.z, 0.001);
        float before = game.body.velocity.x;
        game.Command("run 40");
        // The ship's angle holds for 110 frames, then within 40 frames the body's x velocity
        // should drop by more than 5.
        Assert.True(game.body.velocity.x - before < -5);

        game.Command("run 500");
        float angle = game.ship.transform.eulerAngles.z;
        game.Command("run 60");
        Assert.NotEqual(0, angle);
        // After 500 more frames the ship should rest at a non-zero angle that no longer changes.
        Assert.Equal(angle, game.ship.transform.eulerAngles.z);
    }

    [Fact]
    public void Background_CameraMovesFlyByKeepsPaceAndParallaxWraps()
    {
        Example game = Game("run 450");
        // At 0.1 per frame, 450 frames move the camera to x 45. The fly-by should sit at its start
        // of 5 plus 22.5.
        Assert.Equal(45, game.backgroundCamera.position.x, 0.01);
        Assert.Equal(5 + 22.5, game.flyBy.position.x, 0.01);
        Assert.Equal(20 + 22.5, game.background.position.x, 0.01);
    }

    [Fact]
    public void Atmosphere_PlaysAtIntervalsBetweenItsBoundsInAGameLoadedAgain()
    {
        // The game is reloaded from the menu first, so this checks a fresh atmosphere script.
        Example game = Game("run 150", "button menu", "button start");
        List<int> plays = new List<int>();
        for (int frame = 1; frame <= 600; frame++)
        {
            game.Command("run 1");
            if (game.sounds.Contains("Atmosphere"))
                plays.Add(frame);
        }
        Assert.InRange(plays.Count, 4, 10);
        // Gaps are counted from frame 1 and between successive plays; each gap must lie between 60
        // and 121 frames.
        Assert.All(plays.Prepend(1).Zip(plays, (a, b) => b - a), gap => Assert.InRange(gap, 60, 121));
    }

    [Fact]
    public void Scenes_DeathAndCtrlRLoadTheMenuButtonsLoadAFreshGameAndEscapeQuits()
    {
        Example game = new Example();
        // The menu replies with a fixed line and steps nothing.
        Assert.Equal("menu: waits for a button\n", game.Command("run 1"));
        game.Command("button tutorial");
        Assert.Equal(1, game.scene);
        game.player.health = 0;
        // Zero health should return to the menu after one frame.
        game.Command("run 1");
        Assert.Equal(0, game.scene);

        game.Command("button start");
        game.Command("run 1");
        Assert.Equal(2, game.scene);
        Assert.Equal(100, game.player.health);
        // After reloading, only the new player's body is registered, none from the earlier game.
        Assert.Single(PhysicsManager.getManager().getRigidbodies());
        game.Command("keys ctrl r");
        game.Command("run 1");
        Assert.Equal(0, game.scene);

        game.Command("button start");
        game.Command("keys escape");
        // With escape held, the frame quits and only "quit" is printed.
        Assert.Equal("quit\n", game.Command("run 1"));
    }

    [Fact]
    public void PhysicsRegistry_StartedBodiesAreListedAndASecondManagerThrows()
    {
        Example game = Game("run 1");
        Assert.Contains(game.body, PhysicsManager.getManager().getRigidbodies().Cast<Rigidbody2D>());
        // Adding a second PhysicsManager or RepairableManager should throw from AddComponent.
        Assert.Throws<Exception>(() => new GameObject("Second").AddComponent<PhysicsManager>());
        Assert.Throws<Exception>(() => new GameObject("Second").AddComponent<RepairableManager>());
    }
}
