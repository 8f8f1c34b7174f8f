/*
 * Oscillates an object's position through a curve and its rotation through a sine, per axis,
 * around the pose captured on enable or by ResetInitPos. Phases can be randomized when the
 * component is enabled.
 */
using UnityEngine;

public class WobbleAnim : MonoBehaviour
{
	public const float PI = (float)System.Math.PI;

	public AnimationCurve posCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

	public Vector3 pos;

	public Vector3 posSpeed;

	public Vector3 posPhase;

	public bool randomizePosPhase;

	public Vector3 rot;

	public Vector3 rotOffset;

	public Vector3 rotSpeed;

	public Vector3 rotPhase;

	public bool randomizeRotPhase;

	public bool localPos;

	public bool localRot;

	private Vector3 initRot;

	private Vector3 initPos;

	public void ResetInitPos()
	{
		initRot = transform.eulerAngles;
		initPos = transform.position;
	}

	private void OnEnable()
	{
		initRot = transform.eulerAngles;
		initPos = transform.position;
		if (randomizePosPhase)
		{
			// Random.value lies in 0–1, and Update multiplies it by PI, so each axis is shifted by
			// up to PI.
			posPhase = new Vector3(Random.value, Random.value, Random.value);
		}
		if (randomizeRotPhase)
		{
			rotPhase = new Vector3(Random.value, Random.value, Random.value);
		}
	}

	private void Update()
	{
		// The curve is sampled at time*speed + phase*PI and scaled by pos; past its last key, its
		// wrap mode decides what it returns.
		Vector3 posWobble = new Vector3(posCurve.Evaluate(Time.time * posSpeed.x + posPhase.x * PI) * pos.x, posCurve.Evaluate(Time.time * posSpeed.y + posPhase.y * PI) * pos.y, posCurve.Evaluate(Time.time * posSpeed.z + posPhase.z * PI) * pos.z);
		// The angles are in degrees: with rot.x 10 and rotOffset.x 5, the x angle swings between
		// -5 and 15.
		Vector3 rotWobble = new Vector3(Mathf.Sin(Time.time * rotSpeed.x + rotPhase.x * PI) * rot.x + rotOffset.x, Mathf.Sin(Time.time * rotSpeed.y + rotPhase.y * PI) * rot.y + rotOffset.y, Mathf.Sin(Time.time * rotSpeed.z + rotPhase.z * PI) * rot.z + rotOffset.z);
		if (localPos)
		{
			// Local mode ignores initPos, so the wobble is centred on the parent's origin rather
			// than the start position.
			transform.localPosition = posWobble;
		}
		else
		{
			transform.position = initPos + posWobble;
		}
		if (localRot)
		{
			transform.localEulerAngles = rotWobble;
		}
		else
		{
			transform.eulerAngles = initRot + rotWobble;
		}
	}
}
