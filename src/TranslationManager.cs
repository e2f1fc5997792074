/*
 * Looks up localized strings in an XML document loaded from a text asset. Initialize picks the
 * language and parses the file. GetTranslation then finds the translationGroup whose param
 * attribute matches the requested code and returns its entry for that language, falling back to
 * English. Lookups made before a successful Initialize, or for codes with no matching entry, throw
 * TranslationException.
 */
using System;
using System.Linq;
using System.Xml;
using UnityEngine;

public class TranslationManager : MonoBehaviour
{
	public class TranslationException : Exception
	{
		public TranslationException (string parameter) : base(parameter)
		{
		}
	}
	
    public SystemLanguage DebugLanguage = SystemLanguage.Russian;
    public bool DebugTranslation, ShowErrors;
    public TextAsset XmlFile;

    private SystemLanguage _language;
    private bool _initialized;
    private XmlDocument _translationXml;

    public TranslationManager()
    {
        // Instance is set in the constructor, so the most recently constructed manager becomes the
        // shared one.
        Instance = this;
    }

    public static TranslationManager Instance { get; private set; }

    public static bool Initialized
    {
        get
        {
            return TranslationManager.Instance != null && TranslationManager.Instance._initialized;
        }
    }

    public string GetTranslation(string parameter)
    {
        if (!this._initialized)
        {
            throw new TranslationException("Transator is not initialized");
        }

        if (this._translationXml.DocumentElement != null)
        {
            var translationGroupCollection = 
                (from XmlNode item in this._translationXml.DocumentElement.ChildNodes
                where item.Name == "translationGroup"
                from XmlAttribute itemAttribute in item.Attributes
                where itemAttribute.Name == "param" && itemAttribute.Value == parameter
                select item).ToArray();

            // When several groups share the code, only the first one is read below.
            if (translationGroupCollection.Length == 0)
            {
                throw new TranslationException("Parameter " + parameter + " not found");
            }

            // Matches any child that has some attribute whose value equals the enum name, e.g.
            // "Russian". The attribute's name is not checked.
            var returningNodes = (from XmlNode item in translationGroupCollection[0].ChildNodes
                                  where item.Attributes != null
                                  from XmlAttribute itemAttribute in item.Attributes
                                  where itemAttribute.Value == this._language.ToString()
                                  select item).ToArray();
            if(returningNodes.Length == 0)
            {
                 returningNodes = (from XmlNode item in translationGroupCollection[0].ChildNodes
                                   where item.Attributes != null
                                   from XmlAttribute itemAttribute in item.Attributes
                                   where itemAttribute.Value == "English"
                                   select item).ToArray();
            }

            if (returningNodes.Length != 0)
            {
                return returningNodes[0].InnerText;
            }
        }

        throw new TranslationException("Parameter " + parameter + " not found");
    }

    public void Initialize()
    {
        // DebugTranslation forces DebugLanguage in place of the device language.
        this._language = this.DebugTranslation ? this.DebugLanguage : Application.systemLanguage;
        this._translationXml = new XmlDocument();
        // Without a file the manager stays uninitialized, so every GetTranslation call throws.
        if (this.XmlFile == null)
        {
            return;
        }

        // Malformed XML throws here, before _initialized is set.
        this._translationXml.LoadXml(this.XmlFile.text);
        this._initialized = true;
    }
}
