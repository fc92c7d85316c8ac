/*
 * Moves a float value smoothly toward target each time Update is called, using Unity's SmoothDamp,
 * or SmoothDampAngle when isAngle is set, with a velocity kept between calls. An optional range
 * first either wraps the object through LimitLoop or replaces target with Limit's result. The
 * implicit conversions return the value as a float and, as a bool, whether it is still moving.
 */
using UnityEngine;

[System.Serializable]
public class Inertia {

	public float value;
	public float target;

	public bool isAngle;
	private float _velocity = 0f;

	public float time = 1f;
	private Range _range;
	public Range range {
		get { return _range; }
		set { _range = value; }
	}
	public bool loopRange = false;

	public Inertia(float value = 0f, float time = 1f, Range range = null) {
		this.value = value;
		this.target = value;
		this.time = time;
		this._range = range;
	}

	/// <summary>
	/// Both forms snap value to target with no motion, but the stored velocity is left as it is.
	/// </summary>
	public void Init(float value) {
		target = value;
		Init();
	}

	public void Init() {
		value = target;
	}

	public void Update() {
		if(_range != null) {
			if(loopRange) {
				range.LimitLoop(this);
			} else {
				target = range.Limit(target);
			}
		}

		if(isAngle) {
			value = Mathf.SmoothDampAngle (value, target, ref _velocity, time);
		} else {
			value = Mathf.SmoothDamp (value, target, ref _velocity, time);
		}

		// Without this snap, SmoothDamp only approaches target, so the bool conversion would stay
		// true.
		if(Mathf.Abs(target - value) < 0.00005) {
			value = target;
		}
	}

	public static implicit operator float(Inertia inertia) {
		return inertia.value;
	}
	public static implicit operator bool(Inertia inertia) {
		return (inertia.value != inertia.target);
	}
}
