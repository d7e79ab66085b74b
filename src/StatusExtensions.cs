/*
 * Provides extension predicates on PStatus that group player states for physics, movement and
 * animation checks. Most are built from each other. IsJumping (JUMP or DOUBLE_JUMP) feeds
 * atmosphere friction, movement force and IsInPlanet, and IsOverPlanetSurface (PLANET or ROLL)
 * feeds the collision overload and movement force. IsDead also searches the scene for an object by
 * name, so its result depends on the scene and not only on the status.
 */
using System;
using UnityEngine;

public static class StatusExtensions 
{

    /// <summary>
    /// When initJump is true, jumping states are excluded and only ATMOSPHERE counts; for example,
    /// JUMP gives true when initJump is false and false when it is true.
    /// </summary>
    public static bool IsAffectedByAtmFriction(this PStatus status, bool initJump)
    {
        return status.Equals(PStatus.ATMOSPHERE) || ( status.IsJumping() && !initJump );
    }

    public static bool IsAffectedByAtmFriction(this PStatus status)
    {
        return status.IsAffectedByAtmFriction(false);
    }
    
    public static bool IsOverPlanetSurface(this PStatus status)
    {
        return status .Equals(PStatus.PLANET) || status.Equals(PStatus.ROLL);
    }

    public static bool IsOverPlanetSurface(this PStatus status, Collision collision, Transform inPlanetPosition)
    {
        // Transform.Equals compares references, so the collision must be with exactly the passed
        // transform, not one of its children.
        bool collidesWithCurrentPlanet = collision.transform.Equals(inPlanetPosition);
        return status.IsOverPlanetSurface()  && collidesWithCurrentPlanet;
    }

    public static bool IsAffectedByMovementForce( this PStatus status, bool isInMasive)
    {
        return status.IsOverPlanetSurface() || (  status.IsJumping() && isInMasive );
    }

    public static bool IsInPlanet(this PStatus status)
    {
        return status.Equals(PStatus.PLANET)
            || status.Equals(PStatus.ROLL)
            || status.Equals(PStatus.HIT)
            || status.IsJumping();
    }

    public static bool IsFlying(this PStatus status)
    {
        return (status.Equals(PStatus.SPACE) || status.Equals(PStatus.ATMOSPHERE) );
    }

    public static bool IsJumping(this PStatus status)
    {
        return status.Equals(PStatus.JUMP) || status.Equals(PStatus.DOUBLE_JUMP);
    }

    public static bool IsInSpace(this PStatus status)
    {
        return (status.Equals(PStatus.SPACE));
    }

    /// <summary>
    /// HIT and ROLL also count in IsInPlanet, so a transition status still reads as being on a
    /// planet.
    /// </summary>
    public static bool IsInTransition(this PStatus status)
    {
        return (status.Equals(PStatus.HIT) || status.Equals(PStatus.ROLL));
    }

    public static bool IsVulnerable(this PStatus status)
    {
        return (status.Equals(PStatus.PLANET));
    }

    public static bool IsStatic(this PStatus status)
    {
        return (status.Equals(PStatus.STATIC) || status.Equals(PStatus.BAILE) || status.Equals(PStatus.START) || status.Equals(PStatus.MUERTE));
    }

    public static bool IsDead(this PStatus status)
    {
        bool cascoInScene = GameObject.Find("Casco(Clone)") != null;
        return cascoInScene || ( status.Equals(PStatus.MUERTE));
    }

    /// <summary>
    /// Statuses without a case, such as JUMP, DOUBLE_JUMP, ROLL, ATMOSPHERE or STATIC, fall to the
    /// default and return 2.
    /// </summary>
    public static int GetAnimation(this PStatus status)
    {
        switch ( status)
        {
            case PStatus.PLANET:
                return 0;
            case PStatus.SPACE:
                return 1;
            case PStatus.BAILE:
                return 3;
            case PStatus.START:
                return 4;
            case PStatus.HIT:
                return 5;
            case PStatus.MUERTE:
                return 6;
            default:
                
                return 2;
        }
    }
}
