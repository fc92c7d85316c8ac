/*
 * Describes closed numeric intervals and the operations run on them: interpolate, normalise, test,
 * clamp, wrap and pick at random. Range holds one min/max pair. Range3D holds three Range objects
 * and applies each operation component-wise to a Vector3. Its LimitLoop overload shifts the value
 * and target of each Inertia axis.
 */
using UnityEngine;

	[System.Serializable]
	public class Range
	{
		public float min;
		public float max;
		
		public Range (float min = 0, float max = 0)
		{
			this.min = min;
			this.max = max;
		}
	
		public Range (Vector2 limits)
		{
			min = limits.x;
			max = limits.y;
		}

		public Range (Range range)
		{
			min = range.min;
			max = range.max;
		}
	
		public float Lerp (float value)
		{
			return Mathf.Lerp (min, max, value);
		}

		/// <summary>
		/// Inverse of Lerp, clamped: with min 10 and max 20, 15 gives 0.5 and 25 gives 1.
		/// </summary>
		public float Percentage (float value)
		{
			return Mathf.Clamp01((value - min) / (max - min));
		}
	
		public bool Contains (float value)
		{
			return (value >= min && value <= max);
		}

		public float GetRandom ()
		{
			return Random.Range (min, max);
		}

		public float Limit (float value)
		{
			if (value < min) 	return min;
			if (value > max) 	return max;
			return value;
		}

		/// <summary>
		/// Wraps by one range width: with min 0 and max 10, 12 becomes 2 and -3 becomes 7.
		/// </summary>
		public float LimitLoop (float value)
		{
			if (value < min) 	return max - (min - value);
			if (value > max) 	return min + (value - max);
			return value;
		}

		/// <summary>
		/// Tests the target, then shifts value and target by the same width so the gap between them
		/// survives the wrap: with 0 to 360, value 365 and target 370 become 5 and 10.
		/// </summary>
		public void LimitLoop (Inertia inertia)
		{
			if (inertia.target < min) 
			{
				inertia.value = max - (min - inertia.value);
				inertia.target	= max - (min - inertia.target);
			}
			else if (inertia.target > max) 
			{
				inertia.value 	= min + (inertia.value - max);
				inertia.target	= min + (inertia.target - max);
			}
		}
	}

[System.Serializable]
	public class Range3D
	{
		public Range x;
		public Range y;
		public Range z;
		
		public Range3D ()
		{
			x = new Range();
			y = new Range();
			z = new Range();
		}
		
		public Range3D (Range3D range3D)
		{
			x	= new Range (range3D.x);
			y	= new Range (range3D.y);
			z	= new Range (range3D.z);
		}
		
		/// <summary>
		/// Stores the given Range objects without copying them, so later changes to those objects
		/// show through this Range3D; the Range3D overload copies instead.
		/// </summary>
		public Range3D (Range x, Range y, Range z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public Range3D (Vector2 limitsX, Vector2 limitsY, Vector2 limitsZ)
		{
			x = new Range(limitsX);
			y = new Range(limitsY);
			z = new Range(limitsZ);
		}
		public bool Contains (Vector3 value)
		{
			return (x.Contains(value.x) && y.Contains(value.y) && z.Contains(value.z));
		}

		public Vector3 GetRandom ()
		{
			return new Vector3 (x.GetRandom (), y.GetRandom (), z.GetRandom ());
		}

		public Vector3 Limit (Vector3 value)
		{
			return new Vector3(x.Limit(value.x), y.Limit(value.y), z.Limit(value.z));
		}

		public Vector3 LimitLoop (Vector3 value)
		{
			return new Vector3(x.LimitLoop(value.x), y.LimitLoop(value.y), z.LimitLoop(value.z));
		}

		public void LimitLoop(Inertia3D inertia)
		{
			x.LimitLoop (inertia.x);
			y.LimitLoop (inertia.y);
			z.LimitLoop (inertia.z);
		}

		public Vector3 Lerp (float value)
		{
			return new Vector3 (x.Lerp (value), y.Lerp (value), z.Lerp (value));
		}

		public Vector3 Lerp (float valueX, float valueY, float valueZ)
		{
			return new Vector3 (x.Lerp (valueX), y.Lerp (valueY), z.Lerp (valueZ));
		}

		public Vector3 Lerp (Vector3 value)
		{
			return new Vector3 (x.Lerp (value.x), y.Lerp (value.y), z.Lerp (value.z));
		}

		public Vector3 min 
		{
			get { return new Vector3(x.min, y.min, z.min); }
		}

		public Vector3 max
		{
			get { return new Vector3(x.max, y.max, z.max); }
		}
	}
