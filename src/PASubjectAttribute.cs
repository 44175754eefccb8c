using UnityEngine;

/// <summary>
/// Stores the subject (inspector group) that starts at the field.
/// </summary>
public class PASubjectAttribute : PropertyAttribute
{
	public string subject;

	public PASubjectAttribute(string subject)
	{
		this.subject = subject;
	}
}
