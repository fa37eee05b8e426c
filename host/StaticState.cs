// A new start of the game in the same process begins with the game's static fields as they were at the
// first start, as a fresh Unity player (or its domain reload) has them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public static class StaticState
{
	private static List<KeyValuePair<FieldInfo, object>> s_initial;

	public static void Reset()
	{
		if (s_initial == null)
		{
			s_initial = new List<KeyValuePair<FieldInfo, object>>();
			Type[] types = Array.FindAll(typeof(GameManager).Assembly.GetTypes(), t => !t.IsGenericTypeDefinition);
			// Every type initializer first: some set other classes' static fields (PropertiesManager's sets PermanentUpgradesProperties').
			foreach (Type type in types)
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			}
			foreach (Type type in types)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsLiteral && !field.IsInitOnly)
					{
						s_initial.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
					}
				}
			}
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> entry in s_initial)
		{
			entry.Key.SetValue(null, Copy(entry.Value));
		}
	}

	// Collections are copied so that each start begins from the same contents.
	private static object Copy(object value)
	{
		if (value is Array)
		{
			return ((Array)value).Clone();
		}
		if (value is ICollection && value.GetType().IsGenericType)
		{
			return Activator.CreateInstance(value.GetType(), value);
		}
		return value;
	}
}
