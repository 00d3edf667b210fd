/*
 * Serves localized strings from the Localization XML resource, keyed by name, for the current
 * language code. The static dictionary is built lazily on the first lookup and rebuilt whenever
 * the language changes. For each Value node, only the child element whose name matches the
 * language code is kept. GetText returns a visible placeholder when a key is missing or empty. The
 * language is saved as an integer when the object is destroyed or the app is paused.
 */
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    static IDictionary<string, string> _content = new Dictionary<string, string>();
    static string _language = "EN";

    private static string Language
    {
        get
        {
            return _language;
        }
        set
        {
            // Rebuilds the dictionary only when the code actually changes; setting the same
            // language again does no work.
            if (_language != value)
            {
                _language = value;
                CreateContent();
            }
        }
    }

    public static string GetText(string msg)
    {
        string text = string.Empty;
        // TryGetValue leaves text null on a miss, and the check below treats that the same as an
        // empty entry.
        Content.TryGetValue(msg, out text);
        if (string.IsNullOrEmpty(text))
        {
            // For example, a missing key "Log" under EN returns "Log[EN] No text defined".
            return msg + "[" + Language + "] " + "No text defined";
        }
        return text;
    }

    public static string GetLanguage()
    {
        return Language;
    }

    public static void SetLanguage(string language)
    {
        Language = language;
    }

    private static IDictionary<string, string> Content
    {
        get
        {
            // An empty dictionary counts as not loaded, so a language with no entries causes the
            // XML to be read again on every lookup.
            if (_content == null || _content.Count == 0)
            {
                CreateContent();
            }
            return _content;
        }
    }

    private static IDictionary<string, string> GetContent()
    {
        if (_content == null || _content.Count == 0)
        {
            CreateContent();
        }
        return _content;
    }

    private static void AddContent(XmlNode xNode)
    {
        foreach (XmlNode node in xNode.ChildNodes)
        {
            if (node.LocalName == "Value")
            {
                // Each Value node needs a name attribute. The first child whose element name
                // equals the language code supplies the text.
                string key = node.Attributes.GetNamedItem("name").Value;
                string text = string.Empty;
                foreach (XmlNode item in node)
                {
                    if (item.LocalName == _language)
                    {
                        text = item.InnerText;
                        // A key that appears more than once gets a marker message instead of any
                        // of its texts.
                        if (_content.ContainsKey(key))
                        {
                            _content.Remove(key);
                            _content.Add(key, key + " has been found multiple times in the XML allowed only once!");
                        }
                        else
                        {
                            _content.Add(key, (string.IsNullOrEmpty(text)) ? "No text for "+ key + " found" : text);
                        }
                        break;
                    }
                }
            }
        }
    }

    private static void CreateContent()
    {
        TextAsset asset = (TextAsset)Resources.Load("Localization", typeof(TextAsset));
        XmlDocument xDoc = new XmlDocument();
        // With no resolver, external entities and DTDs referenced by the file are not fetched.
        xDoc.XmlResolver = null;
        xDoc.Load(new StringReader(asset.text));
        if (xDoc == null)
        {
            print("Couldnt load");
            return;
        }

        if (_content != null)
        {
            _content.Clear();
        }

        // Entries are read from the first child of the second top-level node, such as the root
        // element that follows an XML declaration.
        XmlNode xRoot = xDoc.ChildNodes.Item(1).ChildNodes.Item(0);
        AddContent(xRoot);
    }

    public static void SaveLanguage()
    {
        // Any unknown code is saved as 0, the same value as EN.
        switch (_language)
        {
            case "EN":
                ProtectedPrefs.SetInt("Language", 0);
                break;
            case "DE":
                ProtectedPrefs.SetInt("Language", 1);
                break;
            case "CN":
                ProtectedPrefs.SetInt("Language", 2);
                break;
            case "PT":
                ProtectedPrefs.SetInt("Language", 3);
                break;
            case "FR":
                ProtectedPrefs.SetInt("Language", 4);
                break;
            case "UA":
                ProtectedPrefs.SetInt("Language", 5);
                break;
            case "RU":
                ProtectedPrefs.SetInt("Language", 6);
                break;
            case "SP":
                ProtectedPrefs.SetInt("Language", 7);
                break;
            case "TR":
                ProtectedPrefs.SetInt("Language", 8);
                break;
            default:
                ProtectedPrefs.SetInt("Language", 0);
                break;
        }
    }

    private void OnDestroy()
    {
        SaveLanguage();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Saving on pause as well as in OnDestroy stores the choice whenever the app goes to the
        // background.
        if (pauseStatus)
            SaveLanguage();
    }
}
