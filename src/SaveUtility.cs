using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

/// <summary>
/// Stores a list or an object under a PlayerPrefs key as JSON. Public fields are written,
/// read-only properties are not; types without a parameterless constructor (the Google2u rows)
/// are created empty and then filled from their fields.
/// </summary>
public static class SaveUtility
{
	static readonly JsonSerializerOptions options = CreateOptions();

	static JsonSerializerOptions CreateOptions()
	{
		DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
		resolver.Modifiers.Add(typeInfo =>
		{
			if (typeInfo.Kind == JsonTypeInfoKind.Object && !typeInfo.Type.IsValueType && !typeInfo.Type.IsAbstract
				&& typeInfo.Type.GetConstructor(Type.EmptyTypes) == null)
			{
				Type type = typeInfo.Type;
				typeInfo.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
			}
		});

		JsonSerializerOptions jsonOptions = new JsonSerializerOptions();
		jsonOptions.IncludeFields = true;
		jsonOptions.IgnoreReadOnlyProperties = true;
		jsonOptions.TypeInfoResolver = resolver;
		return jsonOptions;
	}

	/// <summary>
	/// Returns default (null for classes) when nothing is stored under the key.
	/// </summary>
	public static T LoadPrefsData<T>(string key)
	{
		string json = PlayerPrefs.GetString(key, null);
		if (string.IsNullOrEmpty(json))
			return default(T);

		return JsonSerializer.Deserialize<T>(json, options);
	}

	/// <summary>
	/// Returns null when nothing is stored under the key.
	/// </summary>
	public static List<T> LoadPrefs<T>(string key)
	{
		return LoadPrefsData<List<T>>(key);
	}

	public static void SavePrefs<T>(string key, T data)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(data, options));
	}
}
