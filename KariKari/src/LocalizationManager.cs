/*
 * Loads a key-to-text table from a text resource on first use and serves lookups from it, with
 * optional argument formatting and per-scene keys. Get calls Setup lazily, Setup picks the system
 * language if listed or falls back to Japanese, and ChangeLanguage parses the resource into the
 * shared static dictionary, turning colour names into NGUI hex colour tags as it goes. All state
 * is static, so every caller sees one table.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ローカライズ用Manager
/// </summary>
public class LocalizationManager : SingletonExtMonoBehaviour<LocalizationManager>
{
    /// <summary>
    /// ローカライズに必要なファイルを格納してるリソースフォルダ
    /// </summary>
    
    private const string LANGUAGE_PATH = "Localize/";
    
    /// <summary>
    /// デフォルトの言語？ Japaneseのみ対応してる
    /// </summary>
    [SerializeField]
    private const SystemLanguage DEFAULT_LANGUAGE = SystemLanguage.Japanese;

    /// <summary>
    /// Names are compared with SystemLanguage.ToString(), so entries must match the enum names
    /// exactly.
    /// </summary>
    private static readonly string[] LANGUAGES = new string[]
    {
        "Japanese"
    };
	
    #region Field

    private static bool IsSetup = false;
	
    /// <summary>
    /// 翻訳用の辞書
    /// </summary>
    private static Dictionary<string, string> dictionary = new Dictionary<string, string>();
	
    /// <summary>
    /// 色を変更するDictionary
    /// </summary>
    private static Dictionary<string, string> colorDictionary = new Dictionary<string, string>() 
    {
        { "[RED]", "[EF5354]" },
		{ "[DEFAULT]", "[323232]" },
		{ "[WHITE]", "[FFFFFF]" },
    };
    
    /// <summary>
    /// 言語
    /// </summary>
    private static string language = null;
    #endregion
	
    #region Static method
	
    /// <summary>
    /// 文字列を取得
    /// </summary>
    /// <param name="key">キー</param>
    /// <returns>変換後の文字列</returns>
    public static string GetText(string key, params object[] replacement)
    {
        return Get(key, replacement);
    }
    
    /// <summary>
    /// 文字列を取得
    /// </summary>
    /// <param name="key">キー</param>
    /// <returns>変換後の文字列</returns>
    public static string Get(string key, params object[] replacement)
    {
        if (!IsSetup)
        {
            Setup();
        }
		
        string text = null;
        if (dictionary.TryGetValue(key, out text))
        {
            // Without arguments the text is returned as stored, so literal braces survive; with
            // arguments, String.Format throws on an index beyond those supplied.
            if (replacement.Length > 0)
            {
                return String.Format(text, replacement);
            }
            return text;
        }
        // A missing key comes back as ###key###, which shows the gap on screen instead of
        // throwing.
        return "###" + key + "###";
    }
	
    /// <summary>
    /// ゲームシーン毎のテキストを取得
    /// </summary>
    /// <param name="key">キー</param>
    /// <returns>変換後の文字列</returns>
    public static string GetSceneText(string key, params object[] replacement)
    {
        // Keys are prefixed with the loaded scene name, so key start in scene Title looks up
        // Title_start.
        return Get(Application.loadedLevelName + "_" + key, replacement);
    }
	
    /// <summary>
    /// 文字列置き換え
    /// </summary>
    /// <param name="format">置き換え対象</param>
    /// <param name="replacement">置き換え後</param>
    /// <returns>置き換え後の文字列</returns>
    public static string StringFormatter(string format, params object[] replacement)
    {
        // Plain text replacement, so unmatched braces never throw: with 3 and 5, "{0} of {1}"
        // becomes "3 of 5". Each argument must be non-null because ToString is called on it.
        for(var i = 0; i < replacement.Length; i++) {
            var preString = "{" + i + "}";
			format = format.Replace(preString, replacement[i].ToString());
        }
        return format;
    }
	
	
    /// <summary>
    /// セットアップ
    /// </summary>
    public static void Setup()
    {
        if(IsSetup)
        {
            return;
        }

        SystemLanguage systemLanguage = Application.systemLanguage;

        bool isExistWithLanguages = false;
        foreach (var lang in LANGUAGES) {
            if (systemLanguage.ToString().CompareTo(lang) == 0) {
                isExistWithLanguages = true;
            }
        }

        // With only Japanese listed, every device ends up loading the Japanese resource.
        if (!isExistWithLanguages) {
            systemLanguage = DEFAULT_LANGUAGE;
        }

        ChangeLanguage(systemLanguage.ToString());
    }
	
    /// <summary>
    /// 言語を変更する
    /// </summary>
    /// <param name="lang">language</param>
    public static void ChangeLanguage(string lang)
    {
        language = lang;
        dictionary.Clear();

        // Expects a TextAsset at Localize/<lang> under Resources, and splits it on newline
        // characters only.
        var txt = Resources.Load(LANGUAGE_PATH + lang) as TextAsset;
        var lines = txt.text.Split(new string[] { "\n" }, StringSplitOptions.None);

        string lastKey = null;
        string lastInteractiveText = String.Empty;
        foreach (var line in lines)
        {
            //コメントはスルー
            if ((line.Length > 0 && line[0].Equals('#')))
            {
                continue;
            }

            // The separator includes its spaces, and text after a second separator is dropped.
            var f = line.Split(new string[] { " = " }, StringSplitOptions.RemoveEmptyEntries);

            if (f.Length >= 2)
            {
                // Dictionary.Add throws if a key appears twice, so keys must be unique within the
                // file.
                dictionary.Add(f[0], ReplaceStringColors(f[1]));
                lastKey = f[0];
                lastInteractiveText = String.Empty;
            }
            else if (lastKey != null)
            {
                //行の途中の改行対応
                lastInteractiveText += "\n";                

                if (f.Length >= 1)
                {
                    dictionary[lastKey] += lastInteractiveText + ReplaceStringColors(f[0]);
                    lastInteractiveText = String.Empty;
                }
            }
        }

        IsSetup = true;
    }
	
    /// <summary>
    /// 色を変換
    /// </summary>
    /// <param name="text">変換前の文字列</param>
    /// <returns>変換後の文字列</returns>
    public static string ReplaceStringColors(string text)
    {
        foreach(var row in colorDictionary)
        {
            text = text.Replace(row.Key, row.Value);
        }
        return text;
    }

    public static string GetCurrentLanguage()
    {
        return language;
    }
    #endregion
}
