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
		initRot = base.transform.eulerAngles;
		initPos = base.transform.position;
	}

	private void OnEnable()
	{
		// Captures the base pose each time the component is enabled, before phases are randomized.
		initRot = base.transform.eulerAngles;
		initPos = base.transform.position;
		if (randomizePosPhase)
		{
			posPhase = new Vector3(Random.value, Random.value, Random.value);
		}
		if (randomizeRotPhase)
		{
			rotPhase = new Vector3(Random.value, Random.value, Random.value);
		}
	}

	private void Update()
	{
		// Phase is scaled by PI, so a random phase of 0 to 1 shifts each axis by up to PI in curve
		// time. Position uses posCurve, rotation uses a sine.
		Vector3 vector = new Vector3(posCurve.Evaluate(Time.time * posSpeed.x + posPhase.x * (float)System.Math.PI) * pos.x, posCurve.Evaluate(Time.time * posSpeed.y + posPhase.y * (float)System.Math.PI) * pos.y, posCurve.Evaluate(Time.time * posSpeed.z + posPhase.z * (float)System.Math.PI) * pos.z);
		Vector3 vector2 = new Vector3(Mathf.Sin(Time.time * rotSpeed.x + rotPhase.x * (float)System.Math.PI) * rot.x + rotOffset.x, Mathf.Sin(Time.time * rotSpeed.y + rotPhase.y * (float)System.Math.PI) * rot.y + rotOffset.y, Mathf.Sin(Time.time * rotSpeed.z + rotPhase.z * (float)System.Math.PI) * rot.z + rotOffset.z);
		if (localPos)
		{
			// Local position ignores initPos: the offset replaces the local position rather than
			// adding to a start point.
			base.transform.localPosition = vector;
		}
		else
		{
			// World mode adds the offset to the position captured on enable, so moving the object
			// elsewhere needs ResetInitPos first.
			base.transform.position = initPos + vector;
		}
		if (localRot)
		{
			base.transform.localEulerAngles = vector2;
		}
		else
		{
			base.transform.eulerAngles = initRot + vector2;
		}
	}
}
