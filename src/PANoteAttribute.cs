using UnityEngine;

/// <summary>
/// Stores a note for the inspector to show with the field.
/// </summary>
public class PANoteAttribute : PropertyAttribute
{
	public string note;

	public bool flag;

	public PANoteAttribute(string note, bool flag = true)
	{
		this.note = note;
		this.flag = flag;
	}
}
