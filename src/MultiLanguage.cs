/*
 * Holds one language's texts keyed by name, read from XML, together with the charset group that
 * decides which font displays them.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

public sealed class MultiLanguage
{
	// Enums
	public enum Charset
	{
		Normal,
		Full,
		Extra
	}

	// Variables
	private readonly Charset charset;
	private readonly IDictionary<string, string> texts;

	// Constructors
	public MultiLanguage(Charset charset)
	{
		this.charset = charset;
		texts = new Dictionary<string, string>();
	}

	public MultiLanguage(Charset charset, string xmlString) : this(charset)
	{
		Load(xmlString);
	}

	// Getters / Setters
	public Charset UsingCharset
	{
		get { return charset; }
	}

	// Methods
	public void Load(string xmlString)
	{
		using (var stringReader = new StringReader(xmlString))
		{
			XDocument xml = XDocument.Load(stringReader);
			IEnumerable<XElement> textXmlElements = xml.Descendants("Text");
			foreach (XElement textXmlElement in textXmlElements)
			{
				// Every Text element at any depth counts. Add throws on a name already loaded,
				// including one from an earlier Load, and a missing name attribute throws a
				// NullReferenceException.
				texts.Add(textXmlElement.Attribute("name").Value, textXmlElement.Value);
			}
		}
	}

	public string GetText(string textId)
	{
		string text;

		if (texts.TryGetValue(textId, out text))
		{
			return text;
		}

		// A missing id is logged and yields an empty string, which callers test for.
		Debug.LogWarning("TextId '" + textId + "' not found. ");
		return string.Empty;
	}

	public bool HasText(string textId)
	{
		return texts.ContainsKey(textId);
	}
}
