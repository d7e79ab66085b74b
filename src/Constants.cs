/*
 * Holds game tuning values for forces, speed caps and trail length as public static floats, so
 * they can be changed at runtime and every reader sees the change. Helper methods return a scaled
 * or substituted value when the isMasive flag is true and the plain field otherwise. Constants2
 * and Constants3 repeat some of the same field names with different values and have no helpers.
 */
using UnityEngine;


public static class Constants
{	
	/*
	 * FORCE
	 */ 
	public static float GRAVITY_FORCE        	   = 38000;
	public static float GRAVITY_FORCE_PLANET 	   = 3500;
	public static float DISTANCE_MULTIPLIER        = 0.42f;
	
	public static float JUMP_FORCE 				   = 18; 
	public static float JUMP_HOLD_FORCE            = 140; 
	public static float FLY_FORCE 				   = 45;
	public static float MOVEMENT_FORCE 			   = 1600;
	public static float HIT_IMPULSE 			   = 10.0f;
	public static float ATM_FRICTION_COEF          = 50.0f;

	public static float MAX_VELOCITY			   = 40;
	public static float MAX_VELOCITY_PLANET	   	   = 22;
	public static float MAX_VELOCITY_PLANET_ACCELERATE = 13; // when in ground and jump
	
	public static float FIX_VELOCITY_RECOVER_AFTER_JUMP = 10; //fix to prediction
	public static float MAX_DISTANCE_GRAVITY		    = 35;
	public static float GRAVITY_SENSOR_FORCE            = 15;
	public static float HIT_FIX_VELOCITY                = 18; //prediction
	public static float DOUBLE_JUMP_FIX_VELOCITY        = 18; //prediction
	
	/* MASIVE PLANET MULTIPlIER */
	public static float GetMovementForce(bool isMasive) 
	{
		// With isMasive true this gives 1600 * 1.3 = 2080; otherwise it gives 1600.
		return isMasive ? MOVEMENT_FORCE * 1.3f : MOVEMENT_FORCE;
	}
	
	public static float GetJumpForce(bool isMasive)
	{
		// With isMasive true this gives 18 * 1.2 = 21.6.
		return isMasive ? JUMP_FORCE * 1.2f : JUMP_FORCE;
	}
	
	public static float GetFlyForce(bool isMasive)
	{
		// With isMasive true the result comes from JUMP_FORCE (18 / 1.5 = 12), not FLY_FORCE, so
		// changing FLY_FORCE only affects the other case.
		return isMasive ? JUMP_FORCE / 1.5f : FLY_FORCE;
	}
	
	public static float GetMaxVelocity(PStatus status, bool isMasive)
	{	
		// A flying status overrides isMasive, so the cap is MAX_VELOCITY (40); otherwise it is 22,
		// or 22 * 1.5 = 33 when isMasive.
		if (status.IsFlying()) 
			return MAX_VELOCITY;
		
		return isMasive ? MAX_VELOCITY_PLANET * 1.5f : MAX_VELOCITY_PLANET;
	}
	
	public static float GetMaxVelocityAcelerate(bool isMasive)
	{
		// The isMasive value is a literal 11, so it does not follow changes to
		// MAX_VELOCITY_PLANET_ACCELERATE (13).
		return isMasive ? 11 : MAX_VELOCITY_PLANET_ACCELERATE;
	}
	
	
	/* TRAIL */
	public static float TRAIL_MIN = 0.001f;
	public static float TRAIL_MAX = 0.6f;
}

public static class Constants2
{
	/*
	 * FORCE
	 */ 
	public static float GRAVITY_FORCE              = 1000;
	public static float GRAVITY_FORCE_PLANET 		= 50;
	
	public static float DISTANCE_MULTIPLIER 	   = 0.5f;
	
	public static float JUMP_FORCE 				   = 10; 
	public static float FLY_FORCE 				   = 15;
	public static float MOVEMENT_FORCE 			   = 8;
}

public static class Constants3
{	
	/*
	 * FORCE
	 */ 
	public static float GRAVITY_FORCE        	   = 45000;
	public static float GRAVITY_FORCE_PLANET 	   = 3500;
	public static float DISTANCE_MULTIPLIER        = 0.4f;
	
	public static float JUMP_FORCE 				   = 18; 
	public static float JUMP_HOLD_FORCE            = 140; 
	public static float FLY_FORCE 				   = 55;
	public static float MOVEMENT_FORCE 			   = 1800;
	public static float HIT_IMPULSE 			   = 10.0f;
	public static float ATM_FRICTION_COEF          = 50.0f;

	public static float MAX_VELOCITY			   = 40;
	public static float MAX_VELOCITY_PLANET	   	   = 22;
	
	public static float MAX_DISTANCE_GRAVITY		    = 50;
	public static float GRAVITY_SENSOR_FORCE            = 50;
	
	/* TRAIL */
	public static float TRAIL_MIN = 0.001f;
	public static float TRAIL_MAX = 0.6f;
}
