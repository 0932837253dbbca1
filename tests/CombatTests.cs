/*
 * Drives the Level_ANF_Tutorial6 combat lesson in two ways. The first test uses scripted input and
 * follows the tutorial's step index through combat mode, weapon choice, a missile shot, flares,
 * two ship kills and the win. The second test places the aircraft by hand and calls
 * AircraftWeapon.Fire directly to check range, facing and ammo on one ship.
 */
using UnityEngine;
using Xunit;

public class CombatTests
{
    [Fact]
    public void Tutorial6TeachesCombatModeWeaponsAndDestroysTheShips()
    {
        Level level = Game.Load("Level_ANF_Tutorial6");
        Game.Until(() => level.CurrentStepIndex == 2, 20.0f);
        AircraftWeapon machineGun = level.ActiveAircraftWeapon;
        Assert.Equal("MachineGun", machineGun.name);
        // Before the swipe, the weapon button is ignored and the fire press spends no round, so
        // the gun stays selected with all 500 rounds. Only the swipe enters combat mode and moves
        // the tutorial to step 3.
        Game.Play(level, "press GUIWeaponAGM65\nwait 0.1\npress GUIFire\nwait 0.1\npress Swipe\nwait 0.1");
        Assert.Same(machineGun, level.ActiveAircraftWeapon);
        Assert.Equal(500, machineGun.Ammo);
        Assert.True(level.CombactMode);
        Assert.Equal(3, level.CurrentStepIndex);

        Game.Until(() => level.CurrentStepIndex == 8, 60.0f);
        Game.Play(level, "wait 0.1\npress GUIWeaponAGM65\nwait 0.1");
        Assert.Equal("AGM65", level.ActiveAircraftWeapon.name);
        Assert.Equal(9, level.CurrentStepIndex);
        Game.Play(level, "press GUIFire\nwait 0.1");
        Assert.Equal(3, level.ActiveAircraftWeapon.Ammo);
        Assert.Equal(10, level.CurrentStepIndex);
        Assert.Contains("flare dropped", Game.Play(level, "wait 0.1\npress GUIFlares\nwait 0.1"));

        Game.Until(() => level.CurrentStepIndex == 13, 30.0f);
        // Each ship takes one fire press after PointAt aims the nose at it, and each kill adds
        // 1000, giving 2000 for both.
        foreach (string ship in new[] { "so_SHP1", "so_SHP2" })
        {
            Game.PointAt(level, GameObject.Find(ship));
            Game.Play(level, "press GUIFire\nwait 0.1");
            Assert.True(GameObject.Find(ship).GetComponent<DestroyableTarget>().Destroyed);
        }
        Assert.Equal(2000.0f, level.LevelScore);
        Assert.Contains("menu gameover", Game.Play(level, "wait 10"));
        Assert.Equal(eGameState.WIN, Master.GameState);
    }

    [Fact]
    public void AShotHitsOnlyATargetInFrontWithinRangeAndNeedsAmmo()
    {
        Level level = Game.Load("Level_ANF_Tutorial6");
        Game.Play(level, "wait 0.02");
        GameObject ship = GameObject.Find("so_SHP1");
        DestroyableTarget target = ship.GetComponent<DestroyableTarget>();
        // This spot is 4000 m behind and 300 m above the ship, a slant range of about 4011 m.
        level.ActiveAircraftGo.transform.position = ship.transform.position + new Vector3(0.0f, 300.0f, -4000.0f);
        AircraftWeapon[] weapons = level.ActiveAircraftGo.GetComponentsInChildren<AircraftWeapon>();

        Game.PointAt(level, ship);
        weapons[0].Fire();
        // The shot costs a round even though the ship's health stays at 100 from this distance.
        Assert.Equal(499, weapons[0].Ammo);
        Assert.Equal(100.0f, target.Health);

        // The ship lies along +z from the aircraft, so yaw 90 turns the nose away from it and the
        // shot spends a round without damage.
        level.ActiveAircraftGo.transform.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
        weapons[2].Fire();
        Assert.Equal(3, weapons[2].Ammo);
        Assert.Equal(100.0f, target.Health);

        Game.PointAt(level, ship);
        // With no ammo, Fire neither takes the count below zero nor damages the ship.
        weapons[2].Ammo = 0;
        weapons[2].Fire();
        Assert.Equal(0, weapons[2].Ammo);
        Assert.False(target.Destroyed);

        weapons[1].Fire();
        weapons[1].Fire();
        Assert.True(target.Destroyed);
        Assert.Equal(1000.0f, level.LevelScore);
    }
}
