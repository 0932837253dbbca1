using UnityEngine;

// A combat button, by its name: GUIWeapon<weapon> selects that weapon, GUIFire fires the active
// one, GUIFlares drops a flare. They sit on the combat panel and act only in combat mode.
public class GUIControlButton : MonoBehaviour
{
    public bool ControlsDisabled;

    void Update()
    {
        if (ControlsDisabled || !Level.ActiveLevel.CombactMode || !Input.GetButtonDown(name))
        {
            return;
        }
        Level level = Level.ActiveLevel;
        if (name == "GUIFire")
        {
            level.ActiveAircraftWeapon.Fire();
        }
        else if (name == "GUIFlares")
        {
            Instantiate(Resources.Load(string.Format("Aircrafts/{0}/Flare", level.aircratfs[level.AircraftModel])), level.ActiveAircraftGo.transform.position, Quaternion.identity);
        }
        else
        {
            foreach (AircraftWeapon weapon in level.ActiveAircraftGo.GetComponentsInChildren<AircraftWeapon>())
            {
                if (name == "GUIWeapon" + weapon.name)
                {
                    level.ActiveAircraftWeapon = weapon;
                }
            }
        }
    }
}
