using System;

/// <summary>
/// Marks a string field whose value is one of the names of the given enum.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumAttribute : Attribute
{
	private readonly Type enumType;

	public EnumAttribute(Type enumType)
	{
		this.enumType = enumType;
	}

	public Type EnumType
	{
		get { return enumType; }
	}
}
