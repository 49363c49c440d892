// Stand-in for the JSON node base bundled with the Umeng Unity SDK, which Umeng.JSONObject
// (src/Umeng/JSONObject.cs) derives from. Written from its callers and the JSON grammar.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Umeng
{
    /// <summary>Node kinds; the number is also the tag byte that Serialize writes.</summary>
    public enum JSONNodeType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7,
    }

    public abstract class JSONNode
    {
        public abstract JSONNodeType Tag { get; }

        public virtual bool IsObject { get { return false; } }

        /// <summary>Child by key; nodes that have no keyed children return null and ignore a set.</summary>
        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        /// <summary>Child by position; nodes that have no children return null and ignore a set.</summary>
        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
            set { }
        }

        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem) { }

        public virtual JSONNode Remove(string aKey) { return null; }

        public virtual JSONNode Remove(int aIndex) { return null; }

        public virtual JSONNode Remove(JSONNode aNode) { return null; }

        public virtual IEnumerable<JSONNode> Children { get { yield break; } }

        /// <summary>The value as text: the string itself, a number or bool in JSON spelling, "" otherwise.</summary>
        public virtual string Value { get { return ""; } }

        public virtual double AsDouble
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
        }

        public float AsFloat { get { return (float)AsDouble; } }

        public int AsInt { get { return (int)AsDouble; } }

        public virtual bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) && b;
            }
        }

        /// <summary>Indented JSON; value nodes print the same as ToString().</summary>
        internal virtual string ToString(string aIndent, string aPrefix)
        {
            return ToString();
        }

        /// <summary>Binary form: the tag byte, then the node's payload (none for null).</summary>
        public virtual void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)Tag);
        }

        public static JSONNode Parse(string aJSON)
        {
            return JSONParser.Parse(aJSON);
        }

        /// <summary>Escapes a string for use between JSON double quotes.</summary>
        public static string Escape(string aText)
        {
            var sb = new StringBuilder(aText.Length);
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        public static implicit operator JSONNode(string aValue)
        {
            return aValue == null ? null : new JSONString(aValue);
        }

        public static implicit operator string(JSONNode aNode)
        {
            return aNode is null ? null : aNode.Value;
        }

        /// <summary>Reference equality, except that JSONNull, JSONLazyCreator and null all count as null.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            return IsNullLike(a) && IsNullLike(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            // Null-like nodes are all equal, so they share one hash code.
            return IsNullLike(this) ? 0 : base.GetHashCode();
        }

        private static bool IsNullLike(object o)
        {
            return o is null || o is JSONNull || o is JSONLazyCreator;
        }
    }
}
