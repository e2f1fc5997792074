/*
 * Serializable set of four resistance values, each shown in the Inspector as a slider from 0 to 2,
 * that can be combined with +.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageResist {
	[SerializeField]
	[Range(0f, 2f)]
	public float KineticResist;
	[SerializeField]
	[Range(0f, 2f)]
	public float BlastResist;
	[SerializeField]
	[Range(0f, 2f)]
	public float ThermalResist;
	[SerializeField]
	[Range(0f, 2f)]
	public float EMPResist;

	/// <summary>
	/// Adds each field separately into a new object and leaves both operands unchanged; sums are
	/// not clamped, so two values of 1.5 give 3 despite the 0–2 slider.
	/// </summary>
	public static DamageResist operator +(DamageResist x, DamageResist y) {
		var res = new DamageResist();
		res.KineticResist = x.KineticResist + y.KineticResist;
		res.BlastResist = x.BlastResist + y.BlastResist;
		res.ThermalResist = x.ThermalResist + y.ThermalResist;
		res.EMPResist = x.EMPResist + y.EMPResist;
		return res;
	}
}
