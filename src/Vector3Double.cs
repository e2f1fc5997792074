/*
 * Double-precision 3D vector that supports scaling by a float and addition. It converts implicitly
 * to Unity's float Vector3 for use with engine APIs.
 */
using UnityEngine;

public struct Vector3Double
{
	private double _x, _y, _z;

	public Vector3Double(double x, double y, double z)
	{
		this._x = x;
		this._y = y;
		this._z = z;
	}

	/// <summary>
	/// The two-component form sets z to zero.
	/// </summary>
	public Vector3Double(double x, double y)
	{
		this._x = x;
		this._y = y;
		this._z = 0.0;
	}

	public double x
	{
		get
		{
			return this._x;
		}

		set
		{
			this._x = value;
		}
	}

	public double y
	{
		get
		{
			return this._y;
		}

		set
		{
			this._y = value;
		}
	}

	public double z
	{
		get
		{
			return this._z;
		}

		set
		{
			this._z = value;
		}
	}

	public static Vector3Double operator * (Vector3Double vector, float n) 
	{
		return new Vector3Double(vector.x * n, vector.y * n, vector.z * n);
	}
	
	public static Vector3Double operator + (Vector3Double vector1, Vector3Double vector2)
	{
		return new Vector3Double(vector1.x + vector2.x, vector1.y + vector2.y, vector1.z + vector2.z);
	}


	public static implicit operator Vector3(Vector3Double vector)
	{
		// Each component is narrowed to float, so any precision beyond float is lost in the
		// conversion.
		return new Vector3((float)vector.x,(float)vector.y,(float)vector.z);
	}
}
