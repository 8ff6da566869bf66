// Stand-in for the SimpleJSON library: a tree of JSON nodes (objects, arrays, string values) that
// parses and prints real JSON, handing the text work on to System.Text.Json. As in SimpleJSON,
// values are kept as strings (a parsed number or boolean keeps its text) and printed as strings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		// a key that is not there reads as null
		public virtual JSONNode this[string aKey] { get { return null; } set { } }
		public virtual string Value { get { return ""; } set { } }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		public override string ToString()
		{
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				WriteTo(writer);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		internal abstract void WriteTo(Utf8JsonWriter writer);

		internal static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass c = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject()) c[p.Name] = From(p.Value);
					return c;
				case JsonValueKind.Array:
					JSONArray a = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray()) a.Add(From(item));
					return a;
				case JsonValueKind.String: return new JSONData(e.GetString());
				case JsonValueKind.Null: return new JSONData(null);
				default: return new JSONData(e.GetRawText());
			}
		}
	}

	public class JSONClass : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();

		public override JSONNode this[string aKey]
		{
			get
			{
				// A missing key gives a plain null in this stub. SimpleJSON instead returns a lazy
				// creator, which compares equal to null but can still take a value. As a result,
				// node["a"]["b"] = x works in SimpleJSON and throws a NullReferenceException here.
				int i = members.FindIndex(m => m.Key == aKey);
				return i >= 0 ? members[i].Value : null;
			}
			set
			{
				int i = members.FindIndex(m => m.Key == aKey);
				KeyValuePair<string, JSONNode> member = new KeyValuePair<string, JSONNode>(aKey, value);
				if (i >= 0) members[i] = member; else members.Add(member);
			}
		}

		internal override void WriteTo(Utf8JsonWriter writer)
		{
			writer.WriteStartObject();
			foreach (KeyValuePair<string, JSONNode> m in members)
			{
				writer.WritePropertyName(m.Key);
				if (m.Value == null) writer.WriteNullValue(); else m.Value.WriteTo(writer);
			}
			writer.WriteEndObject();
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> items = new List<JSONNode>();

		public void Add(JSONNode aItem) { items.Add(aItem); }

		internal override void WriteTo(Utf8JsonWriter writer)
		{
			writer.WriteStartArray();
			foreach (JSONNode item in items)
				if (item == null) writer.WriteNullValue(); else item.WriteTo(writer);
			writer.WriteEndArray();
		}
	}

	public class JSONData : JSONNode
	{
		string data;

		public JSONData(string aData) { data = aData; }

		public override string Value { get { return data; } set { data = value; } }

		internal override void WriteTo(Utf8JsonWriter writer)
		{
			if (data == null) writer.WriteNullValue(); else writer.WriteStringValue(data);
		}
	}

	public static class JSON
	{
		// null when the text is no JSON
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON)) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(aJSON))
					return JSONNode.From(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}
}
