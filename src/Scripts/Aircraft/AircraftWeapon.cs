using UnityEngine;

// A weapon carried by the aircraft: each shot spends one Ammo and hits the target that the nose
// points at (within Aim degrees) within Range.
public class AircraftWeapon : MonoBehaviour
{
    public int Ammo;
    public int MaxAmmo;
    public float Range;
    public float Damage;
    public float Aim = 10.0f;

    public void Fire()
    {
        if (Ammo <= 0)
        {
            return;
        }
        Ammo--;
        DestroyableTarget hit = null;
        float hitDistance = Range;
        foreach (DestroyableTarget target in FindObjectsOfType<DestroyableTarget>())
        {
            Vector3 line = target.transform.position - transform.position;
            if (!target.Destroyed && line.magnitude <= hitDistance && Vector3.Angle(transform.forward, line) <= Aim)
            {
                hit = target;
                hitDistance = line.magnitude;
            }
        }
        if (hit != null)
        {
            hit.Hit(Damage);
        }
    }
}
