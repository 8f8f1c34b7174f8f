/*
 * Produces a float in one of three modes: a fixed constant, a linear interpolation across a
 * two-value range, or a range interpolation whose position is reshaped by an animation curve. The
 * constructors pick the mode from the arguments they receive, and Value maps a 0–1 input, or a
 * random draw when none is given, through that mode.
 */
using System;
using UnityEngine;

[Serializable]
public class SmartRange2
{
	public enum Mode
	{
		Constant = 0,
		RandomRange = 1,
		DistributionCurve = 2
	}

	[SerializeField]
	private float _constValue;

	[SerializeField]
	private Mode _mode = Mode.RandomRange;

	[SerializeField]
	private Vector2 _range = new Vector2(0f, 1f);

	[SerializeField]
	private AnimationCurve _distributionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public SmartRange2(float constant)
	{
		_constValue = constant;
		_mode = Mode.Constant;
	}

	public SmartRange2(float rangeX, float rangeY)
		: this(new Vector2(rangeX, rangeY))
	{
	}

	public SmartRange2(Vector2 range)
	{
		_range = range;
		_mode = Mode.RandomRange;
	}

	public SmartRange2(float rangeX, float rangeY, bool tooLazyToInit)
		: this(new Vector2(rangeX, rangeY), tooLazyToInit)
	{
	}

	/// <summary>
	/// True selects an ease-in-out curve and false a linear one; either way the mode becomes
	/// DistributionCurve.
	/// </summary>
	public SmartRange2(Vector2 range, bool tooLazyToInit)
		: this(range, tooLazyToInit ? AnimationCurve.EaseInOut(0f, 0f, 1f, 1f) : AnimationCurve.Linear(0f, 0f, 1f, 1f))
	{
	}

	public SmartRange2(float rangeX, float rangeY, AnimationCurve distributionCurve)
		: this(new Vector2(rangeX, rangeY), distributionCurve)
	{
	}

	public SmartRange2(Vector2 range, AnimationCurve distributionCurve)
	{
		_range = range;
		_distributionCurve = distributionCurve;
		_mode = Mode.DistributionCurve;
	}

	public float Value(float randomInput01 = -1f)
	{
		// -1 is a sentinel meaning "draw one"; any other value, even one outside 0–1, is used as
		// given.
		if (randomInput01 == -1f)
		{
			randomInput01 = UnityEngine.Random.Range(0f, 1f);
		}
		switch (_mode)
		{
		case Mode.Constant:
			return _constValue;
		case Mode.RandomRange:
			// Mathf.Lerp clamps its t to 0–1, so with range (2, 6) an input of 0.25 gives 3 and an
			// input of 1.5 gives 6.
			return Mathf.Lerp(_range.x, _range.y, randomInput01);
		case Mode.DistributionCurve:
			// A curve with no keys falls back to the plain linear mapping.
			if (_distributionCurve.length == 0)
			{
				return Mathf.Lerp(_range.x, _range.y, randomInput01);
			}
			return Mathf.Lerp(_range.x, _range.y, _distributionCurve.Evaluate(randomInput01));
		default:
			Debug.LogWarning(ToString() + " unhandled mode == " + _mode);
			return 0f;
		}
	}
}
