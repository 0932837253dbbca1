using UnityEngine;

// A step of a mission; a plain step (free flight) is never completed.
public class LevelStep
{
    public string TargetName;
    public GameObject TargetGO;
    public string MessageBriefing;
    public string Message;
    public float MessageDelay;
    public string AudioClipName;

    public virtual bool Completed(Aereo aircraft)
    {
        return false;
    }

    protected float DistanceFrom(Aereo aircraft)
    {
        return Vector3.Distance(aircraft.transform.position, TargetGO.transform.position);
    }
}

// Completed once flying farther than Distance from the base it starts on.
public class LevelStep_TakeOff : LevelStep
{
    public float Distance;
    public Vector3 StartPosition;
    public float StartAngle;

    public override bool Completed(Aereo aircraft)
    {
        return aircraft.Stato == eAereoState.VOLO && DistanceFrom(aircraft) > Distance;
    }
}

// Starts on the carrier's deck.
public class LevelStep_TakeOffCarrier : LevelStep_TakeOff
{
}

// Completed within Distance of the target, and below AltLimit where that is above 0.
public class LevelStep_FlyTo : LevelStep
{
    public float Distance;
    public float AltLimit;

    public override bool Completed(Aereo aircraft)
    {
        return DistanceFrom(aircraft) < Distance && (AltLimit <= 0.0f || aircraft.Altitude < AltLimit);
    }
}

public class LevelStep_LandingAirbase : LevelStep
{
    const float AirbaseRadius = 3000.0f;

    public override bool Completed(Aereo aircraft)
    {
        return (aircraft.Stato == eAereoState.ATTERRATOBASE || aircraft.Stato == eAereoState.ATTERRATOHANGAR) && DistanceFrom(aircraft) < AirbaseRadius;
    }
}

public class LevelStep_LandingCarrier : LevelStep
{
    public override bool Completed(Aereo aircraft)
    {
        return aircraft.Stato == eAereoState.APPONTATO;
    }
}

public class LevelStep_DestroyTarget : LevelStep
{
    public override bool Completed(Aereo aircraft)
    {
        return TargetGO.GetComponent<DestroyableTarget>().Destroyed;
    }
}

// The soldiers board once landed at the rescue base.
public class LevelStep_Rescue : LevelStep_LandingAirbase
{
}
