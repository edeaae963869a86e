/*
 * Wraps LitJson's JsonMapper after registering float and long conversions once, in the static
 * constructor, before the first ToObject or ToJson call.
 */
using System;
using LitJson;

/// <summary>
/// Unity上でのJson形式扱う独自マッパ
/// </summary>
public class CustomJsonMapper {
	static CustomJsonMapper() {
		
		//floatのExporterの登録
		JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
		//floatのImporterの登録
		JsonMapper.RegisterImporter<double, float>(input => Convert.ToSingle(input));
		//longのImporterの登録 上限値を２１億から900京に増やす (intのmaxは21億)
		JsonMapper.RegisterImporter<int, long>(input => Convert.ToInt64(input));
	}

	public static T ToObject<T>(string json) {
		return JsonMapper.ToObject<T>(json);
	}

	public static string ToJson(object obj) {
		return JsonMapper.ToJson(obj);
	}
}
