/*
 * Groups three Inertia instances, one per axis, so a Vector3 can be handled as a unit. Each member
 * either sends a Vector3 or scalar out to x, y and z, or builds a Vector3 from their values.
 * Update forwards to each axis's Update, and value or the implicit Vector3 conversion then reads
 * the three current values.
 */
using UnityEngine;

[System.Serializable]
public class Inertia3D
{
	public Inertia x;
	public Inertia y;
	public Inertia z;

	public Inertia3D (Vector3 value = default(Vector3), float time = 1)
	{
		x = new Inertia (value.x, time);
		y = new Inertia (value.y, time);
		z = new Inertia (value.z, time);
	}

	public Vector3 value
	{
		get { return new Vector3 (x.value, y.value, z.value); }
	}

	public Vector3 target
	{
		get { return new Vector3 (x.target, y.target, z.target); }
		set 
		{
			x.target = value.x; 
			y.target = value.y; 
			z.target = value.z;
		}
	}

	/// <summary>
	/// Reads only the x axis while the setter writes all three, so after the public fields are
	/// changed one by one the getter may not match y or z.
	/// </summary>
	public float time
	{
		get { return x.time; }
		set 
		{ 
			x.time = value; 
			y.time = value; 
			z.time = value;
		}
	}

	public Range3D range
	{
		
		get { return new Range3D (x.range, y.range, z.range); }
		set
		{
			x.range = value.x;
			y.range = value.y;
			z.range = value.z;
		}
	}

	public Range rangeX
	{
		get { return x.range; }
		set { x.range = value; }
	}

	public Range rangeY
	{
		get { return y.range; }
		set { y.range = value; }
	}

	public Range rangeZ
	{
		get { return z.range; }
		set { z.range = value; }
	}

	public void Init (Vector3 value)
	{
		x.Init (value.x); 
		y.Init (value.y); 
		z.Init (value.z);
	}

	public void Init ()
	{
		x.Init (); 
		y.Init (); 
		z.Init ();
	}

	public void Update()
	{
		x.Update (); 
		y.Update (); 
		z.Update ();
	}

	// Type conversions
	public static implicit operator Vector3(Inertia3D inertia)
	{
		return inertia.value;
	}
}
