// Stand-in for the TinyJSON library: JSON.Load/Dump and the Variant proxies the scripts use.
// Parsing hands on to System.Text.Json. As the scripts rely on: a missing key reads as null,
// enums dump as numbers, a number casts to bool (non-zero is true), and unparsable text loads as null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace TinyJSON
{
	public abstract class Variant
	{
		protected static readonly IFormatProvider Invariant = CultureInfo.InvariantCulture;

		protected virtual object Value { get { return null; } }

		public virtual Variant this[string key]
		{
			get { throw new NotSupportedException("Variant is not an object"); }
			set { throw new NotSupportedException("Variant is not an object"); }
		}

		public virtual Variant this[int index]
		{
			get { throw new NotSupportedException("Variant is not an array"); }
			set { throw new NotSupportedException("Variant is not an array"); }
		}

		public virtual bool ContainsKey(string key) { return false; }
		public virtual void RemoveKey(string key) { }

		public string ToJSON() { return JSON.Dump(this, false); }
		public override string ToString() { return ToString(Invariant); }

		public T Make<T>() { return (T)JSON.Make(this, typeof(T)); }

		public virtual bool ToBoolean(IFormatProvider p) { return Convert.ToBoolean(Value, p); }
		public double ToDouble(IFormatProvider p) { return Convert.ToDouble(Value, p); }
		public short ToInt16(IFormatProvider p) { return Convert.ToInt16(Value, p); }
		public int ToInt32(IFormatProvider p) { return Convert.ToInt32(Value, p); }
		public long ToInt64(IFormatProvider p) { return Convert.ToInt64(Value, p); }
		public float ToSingle(IFormatProvider p) { return Convert.ToSingle(Value, p); }
		public virtual string ToString(IFormatProvider p) { return Convert.ToString(Value, p); }
		public uint ToUInt32(IFormatProvider p) { return Convert.ToUInt32(Value, p); }

		public static implicit operator bool(Variant v) { return v.ToBoolean(Invariant); }
		public static implicit operator float(Variant v) { return v.ToSingle(Invariant); }
		public static implicit operator double(Variant v) { return v.ToDouble(Invariant); }
		public static implicit operator int(Variant v) { return v.ToInt32(Invariant); }
		public static implicit operator long(Variant v) { return v.ToInt64(Invariant); }
		public static implicit operator uint(Variant v) { return v.ToUInt32(Invariant); }
		public static implicit operator short(Variant v) { return v.ToInt16(Invariant); }
		public static implicit operator string(Variant v) { return v == null ? null : v.ToString(Invariant); }
	}

	public sealed class ProxyString : Variant
	{
		readonly string value;
		public ProxyString(string value) { this.value = value; }
		protected override object Value { get { return value; } }
		public override string ToString(IFormatProvider p) { return value; }
	}

	public sealed class ProxyNumber : Variant
	{
		readonly IConvertible value;
		public ProxyNumber(IConvertible value) { this.value = value; }
		protected override object Value { get { return value; } }
		public override bool ToBoolean(IFormatProvider p) { return Convert.ToDouble(value, p) != 0.0; }
		public override string ToString(IFormatProvider p) { return JSON.FormatNumber(value); }
	}

	public sealed class ProxyBoolean : Variant
	{
		readonly bool value;
		public ProxyBoolean(bool value) { this.value = value; }
		protected override object Value { get { return value; } }
		public override string ToString(IFormatProvider p) { return value ? "true" : "false"; }
	}

	public sealed class ProxyObject : Variant, IEnumerable<KeyValuePair<string, Variant>>
	{
		readonly Dictionary<string, Variant> dict = new Dictionary<string, Variant>();
		readonly List<string> order = new List<string>();

		public override Variant this[string key]
		{
			get { Variant v; return dict.TryGetValue(key, out v) ? v : null; }
			set { if (!dict.ContainsKey(key)) order.Add(key); dict[key] = value; }
		}

		public void Add(string key, Variant value) { this[key] = value; }
		public override bool ContainsKey(string key) { return dict.ContainsKey(key); }
		public override void RemoveKey(string key) { Remove(key); }
		public bool Remove(string key) { order.Remove(key); return dict.Remove(key); }
		public bool TryGetValue(string key, out Variant value) { return dict.TryGetValue(key, out value); }
		public void Clear() { dict.Clear(); order.Clear(); }
		public int Count { get { return dict.Count; } }
		public string[] AllKeys() { return order.ToArray(); }
		public IEnumerable<string> Keys { get { return order; } }

		public IEnumerator<KeyValuePair<string, Variant>> GetEnumerator()
		{
			foreach (string key in order.ToArray()) yield return new KeyValuePair<string, Variant>(key, dict[key]);
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public override string ToString(IFormatProvider p) { return ToJSON(); }
	}

	public sealed class ProxyArray : Variant, IEnumerable<Variant>
	{
		readonly List<Variant> list = new List<Variant>();

		public override Variant this[int index] { get { return list[index]; } set { list[index] = value; } }

		public void Add(Variant item) { list.Add(item); }
		public void Insert(int index, Variant item) { list.Insert(index, item); }
		public bool Remove(Variant item) { return list.Remove(item); }
		public void RemoveAt(int index) { list.RemoveAt(index); }
		public void Clear() { list.Clear(); }
		public int Count { get { return list.Count; } }
		public void Sort(Comparison<Variant> comparison) { list.Sort(comparison); }

		/// <summary>A new array holding the same items.</summary>
		public ProxyArray Copy()
		{
			ProxyArray copy = new ProxyArray();
			copy.list.AddRange(list);
			return copy;
		}

		public IEnumerator<Variant> GetEnumerator() { return list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public override string ToString(IFormatProvider p) { return ToJSON(); }
	}

	public static class Extensions
	{
		public static Variant ToJSONValue(this string json) { return JSON.Load(json); }
	}

	public static class JSON
	{
		/// <summary>Parses text to a Variant tree; null for empty or unparsable text.</summary>
		public static Variant Load(string json)
		{
			if (string.IsNullOrWhiteSpace(json)) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return FromElement(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static Variant FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					ProxyObject obj = new ProxyObject();
					foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = FromElement(p.Value);
					return obj;
				case JsonValueKind.Array:
					ProxyArray arr = new ProxyArray();
					foreach (JsonElement item in e.EnumerateArray()) arr.Add(FromElement(item));
					return arr;
				case JsonValueKind.String: return new ProxyString(e.GetString());
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return new ProxyNumber(l);
					return new ProxyNumber(e.GetDouble());
				case JsonValueKind.True: return new ProxyBoolean(true);
				case JsonValueKind.False: return new ProxyBoolean(false);
				default: return null;
			}
		}

		public static string Dump(object data) { return Dump(data, false); }

		public static string Dump(object data, bool prettyPrint)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, data, prettyPrint, 0);
			return sb.ToString();
		}

		internal static string FormatNumber(IConvertible n)
		{
			if (n is float f) return f.ToString("R", CultureInfo.InvariantCulture);
			if (n is double d) return d.ToString("R", CultureInfo.InvariantCulture);
			return Convert.ToString(n, CultureInfo.InvariantCulture);
		}

		static void Indent(StringBuilder sb, bool pretty, int depth)
		{
			if (pretty) sb.Append('\n').Append('\t', depth);
		}

		static void Write(StringBuilder sb, object data, bool pretty, int depth)
		{
			if (data == null) { sb.Append("null"); return; }
			if (data is ProxyString || data is string || data is char) { WriteString(sb, data.ToString()); return; }
			if (data is ProxyNumber || data is ProxyBoolean) { sb.Append(((Variant)data).ToString()); return; }
			if (data is bool b) { sb.Append(b ? "true" : "false"); return; }
			if (data is Enum) { sb.Append(Convert.ToInt64(data, CultureInfo.InvariantCulture)); return; }
			if (data is IConvertible c) { sb.Append(FormatNumber(c)); return; }
			IEnumerable<KeyValuePair<string, object>> pairs = Pairs(data);
			if (pairs != null)
			{
				sb.Append('{');
				bool first = true;
				foreach (KeyValuePair<string, object> pair in pairs)
				{
					if (!first) sb.Append(',');
					first = false;
					Indent(sb, pretty, depth + 1);
					WriteString(sb, pair.Key);
					sb.Append(pretty ? ": " : ":");
					Write(sb, pair.Value, pretty, depth + 1);
				}
				if (!first) Indent(sb, pretty, depth);
				sb.Append('}');
				return;
			}
			if (data is IEnumerable items)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in items)
				{
					if (!first) sb.Append(',');
					first = false;
					Indent(sb, pretty, depth + 1);
					Write(sb, item, pretty, depth + 1);
				}
				if (!first) Indent(sb, pretty, depth);
				sb.Append(']');
				return;
			}
			sb.Append('{');
			bool firstField = true;
			foreach (FieldInfo f in data.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!firstField) sb.Append(',');
				firstField = false;
				Indent(sb, pretty, depth + 1);
				WriteString(sb, f.Name);
				sb.Append(':');
				Write(sb, f.GetValue(data), pretty, depth + 1);
			}
			if (!firstField) Indent(sb, pretty, depth);
			sb.Append('}');
		}

		static IEnumerable<KeyValuePair<string, object>> Pairs(object data)
		{
			if (data is ProxyObject po)
			{
				List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
				foreach (KeyValuePair<string, Variant> pair in po) list.Add(new KeyValuePair<string, object>(pair.Key, pair.Value));
				return list;
			}
			if (data is IDictionary dict)
			{
				List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
				foreach (DictionaryEntry entry in dict) list.Add(new KeyValuePair<string, object>(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), entry.Value));
				return list;
			}
			return null;
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char ch in s)
			{
				switch (ch)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (ch < ' ') sb.Append("\\u").Append(((int)ch).ToString("x4")); else sb.Append(ch);
						break;
				}
			}
			sb.Append('"');
		}

		/// <summary>Builds a value of the given type from a Variant (Variant.Make).</summary>
		internal static object Make(Variant v, Type type)
		{
			if (v == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return v.ToString();
			if (type.IsPrimitive) return Convert.ChangeType(v.ToString(), type, CultureInfo.InvariantCulture);
			// a dictionary keyed by the object's keys
			Type[] args = type.GetGenericArguments();
			// Strings, primitives and dictionaries are the only targets built here; any other type
			// fails at this cast, whereas TinyJSON's Make also fills arrays, lists and the fields
			// of plain objects.
			IDictionary dict = (IDictionary)Activator.CreateInstance(type);
			foreach (KeyValuePair<string, Variant> pair in (ProxyObject)v)
				dict[Make(new ProxyString(pair.Key), args[0])] = Make(pair.Value, args[1]);
			return dict;
		}
	}
}
