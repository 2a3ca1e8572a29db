/*
 * A serializable pair of an instruction ID and a delay, edited in the inspector.
 */
using System;

[Serializable]
public class Instruction
{
	public string instructionID;

	public float delay;
}
