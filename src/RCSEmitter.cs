/*
 * Sets one thruster's particle emission from ship input. Power comes first from how far the
 * movement force points against the emitter's forward direction. If that is too weak, power comes
 * from rotation input on each axis together with which side of the ship the emitter's parent sits
 * on. Emission is on only when power exceeds 0.2, at a rate proportional to power.
 */
using UnityEngine;

public class RCSEmitter : BetterMonoBehaviour
{
	public static float EmissionRate = 300f;
	public const float START_LIFE_TIME = 0.02f;
	public const float START_SPEED = 20f;
	public const float MIN_FIRE_THRESHOLD = 0.2f;

	public bool FireRcs { get; private set; }

	ParticleSystem _particleSys;

	protected override void Awake ()
	{
		base.Awake ();

		_particleSys = particleSystem;
		_particleSys.startLifetime = START_LIFE_TIME;
		_particleSys.startSpeed = START_SPEED;
		_particleSys.maxParticles = 2000;
	}

	public void ReactToInput (Transform shipT, Vector3 movementForce, Vector3 rotationForce)
	{
		float power = 0;

		if (movementForce.sqrMagnitude > MIN_FIRE_THRESHOLD) {
			// Angles of 90° or less give 0 and 180° gives 1; for 135°, (135 - 90) / 90 = 0.5.
			power = (Mathf.Clamp (Vector3.Angle (movementForce, ThisT.forward), 90f, 180f) - 90f) / 90f;
		}

		// Rotation is checked only when movement gives too little power. Each passing axis may
		// overwrite power, so the last one that qualifies wins.
		if (power < MIN_FIRE_THRESHOLD) { 

			if (Mathf.Abs (rotationForce.x) > MIN_FIRE_THRESHOLD) {
				power = SetPowerForRotationForAxis (rotationForce.x, shipT.up, -ThisT.parent.localPosition.z, power);
			}

			if (Mathf.Abs (rotationForce.y) > MIN_FIRE_THRESHOLD)
				power = SetPowerForRotationForAxis (rotationForce.y, shipT.right, ThisT.parent.localPosition.z, power);
		
			if (Mathf.Abs (rotationForce.z) > MIN_FIRE_THRESHOLD)
				power = SetPowerForRotationForAxis (rotationForce.z, shipT.up, ThisT.parent.localPosition.x, power);
		}

		FireRcs = power > MIN_FIRE_THRESHOLD;

		_particleSys.enableEmission = FireRcs;

		if (FireRcs) {
			// At full power of 1 the rate equals the shared EmissionRate, 300 by default.
			_particleSys.emissionRate = power * EmissionRate;
		}
	}

	float SetPowerForRotationForAxis (float inputValueOnAxis, Vector3 shipAxis, float localPositionValue, float power)
	{
		// The input's sign and the emitter's side of the ship pick which way the ship axis points,
		// so emitters on opposite sides fire for opposite turns.
		if (Mathf.Abs (inputValueOnAxis) > 0.03f)
			power = (inputValueOnAxis > 0) 
				? SetPowerInRelationToDirection (power, (localPositionValue < 0) ? shipAxis : -shipAxis)
				: SetPowerInRelationToDirection (power, (localPositionValue > 0) ? shipAxis : -shipAxis);

		return power;
	}

	float SetPowerInRelationToDirection (float power, Vector3 axis)
	{
		// Gives 0 when forward is at 90° or more from the axis and 1 when aligned; at 45° it gives
		// 0.5.
		float angle = (90f - Mathf.Clamp (Vector3.Angle (axis, ThisT.forward), 0, 90)) / 90;

		if (angle > MIN_FIRE_THRESHOLD)
			power = angle;
		
		return power;
	}
}
