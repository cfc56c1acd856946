using System;

/// <summary>
/// Marks a string field whose value is one of the names of the given enum.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumAttribute : Attribute
{
	public EnumAttribute(Type enumType)
	{
	}
}
