using System;
using UnityEngine;

/// <summary>
/// One change to a stat value: added to or multiplied into the running total. A permanent modifier
/// survives Value.Reset(false).
/// </summary>
[Serializable]
public class Modifier
{
	public enum ModType : byte
	{
		Addition,
		Multiplication
	}

	[SerializeField] private ModType type = ModType.Multiplication;
	[SerializeField] private float value = 1f;
	[SerializeField] private bool permanent;

	public Modifier(ModType type, float value, bool permanent)
	{
		this.type = type;
		this.value = value;
		this.permanent = permanent;
	}

	public bool Permanent { get { return permanent; } }

	/// <summary>
	/// Applies this modifier to a total, for example x1.2 on 1.5 gives 1.8 and +0.5 gives 2.
	/// </summary>
	public float Add(float value)
	{
		return type == ModType.Multiplication ? value * this.value : value + this.value;
	}
}
