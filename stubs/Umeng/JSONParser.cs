// Stand-in for the parser behind JSONNode.Parse in the JSON code bundled with the Umeng Unity SDK:
// a plain recursive-descent reader of JSON text (RFC 8259) into JSONObject, JSONArray, JSONString,
// JSONNumber, JSONBool and JSONNull. Written from the JSON grammar.
using System;
using System.Globalization;
using System.Text;

namespace Umeng
{
    /// <summary>
    /// Reads JSON text into nodes with one parser per Parse call, whose m_Pos cursor every reader
    /// advances in turn. ReadValue skips whitespace and picks a reader by the first character;
    /// ReadObject and ReadArray call back into ReadValue for each member, so nesting depth follows
    /// the recursion. Numbers become doubles, strings are unescaped as they are read, and Parse
    /// then requires only whitespace to remain. Any malformed text, including a missing closing
    /// bracket or an unknown escape, ends in a FormatException carrying the position reached.
    /// </summary>
    internal class JSONParser
    {
        private readonly string m_Text;
        private int m_Pos;

        private JSONParser(string aText)
        {
            m_Text = aText;
        }

        /// <summary>Parses one JSON value; throws FormatException on malformed text.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
                throw new ArgumentNullException("aJSON");
            var parser = new JSONParser(aJSON);
            JSONNode node = parser.ReadValue();
            parser.SkipWhitespace();
            if (parser.m_Pos < aJSON.Length)
                throw parser.Error("unexpected text after the value");
            return node;
        }

        private JSONNode ReadValue()
        {
            SkipWhitespace();
            if (m_Pos >= m_Text.Length)
                throw Error("unexpected end of text");
            char c = m_Text[m_Pos];
            switch (c)
            {
                case '{': return ReadObject();
                case '[': return ReadArray();
                case '"': return new JSONString(ReadString());
                case 't': ReadLiteral("true"); return new JSONBool(true);
                case 'f': ReadLiteral("false"); return new JSONBool(false);
                case 'n': ReadLiteral("null"); return new JSONNull();
                default:
                    if (c == '-' || (c >= '0' && c <= '9'))
                        return ReadNumber();
                    throw Error("unexpected character '" + c + "'");
            }
        }

        private JSONObject ReadObject()
        {
            var obj = new JSONObject();
            m_Pos++; // '{'
            SkipWhitespace();
            if (TryRead('}'))
                return obj;
            do
            {
                SkipWhitespace();
                if (m_Pos >= m_Text.Length || m_Text[m_Pos] != '"')
                    throw Error("expected a key string");
                string key = ReadString();
                SkipWhitespace();
                Expect(':');
                obj[key] = ReadValue(); // the indexer keeps an empty key (Add swaps it for a Guid)
                SkipWhitespace();
            }
            while (TryRead(','));
            Expect('}');
            return obj;
        }

        private JSONArray ReadArray()
        {
            var array = new JSONArray();
            m_Pos++; // '['
            SkipWhitespace();
            if (TryRead(']'))
                return array;
            do
            {
                array.Add(ReadValue());
                SkipWhitespace();
            }
            while (TryRead(','));
            Expect(']');
            return array;
        }

        private string ReadString()
        {
            m_Pos++; // opening '"'
            var sb = new StringBuilder();
            while (true)
            {
                if (m_Pos >= m_Text.Length)
                    throw Error("unterminated string");
                char c = m_Text[m_Pos++];
                if (c == '"')
                    return sb.ToString();
                if (c < ' ')
                    throw Error("control character in string");
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (m_Pos >= m_Text.Length)
                    throw Error("unterminated string");
                char e = m_Text[m_Pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        // A surrogate pair arrives as two \u escapes and is rebuilt char by char.
                        int code;
                        if (m_Pos + 4 > m_Text.Length
                            || !int.TryParse(m_Text.Substring(m_Pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                            throw Error("bad \\u escape");
                        sb.Append((char)code);
                        m_Pos += 4;
                        break;
                    default:
                        throw Error("bad escape '\\" + e + "'");
                }
            }
        }

        private JSONNumber ReadNumber()
        {
            int start = m_Pos;
            TryRead('-');
            if (!ReadDigits())
                throw Error("expected a digit");
            if (TryRead('.') && !ReadDigits())
                throw Error("expected a digit after '.'");
            if (TryRead('e') || TryRead('E'))
            {
                if (!TryRead('+'))
                    TryRead('-');
                if (!ReadDigits())
                    throw Error("expected an exponent");
            }
            string text = m_Text.Substring(start, m_Pos - start);
            return new JSONNumber(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        private bool ReadDigits()
        {
            int start = m_Pos;
            while (m_Pos < m_Text.Length && m_Text[m_Pos] >= '0' && m_Text[m_Pos] <= '9')
                m_Pos++;
            return m_Pos > start;
        }

        private void ReadLiteral(string aWord)
        {
            if (string.CompareOrdinal(m_Text, m_Pos, aWord, 0, aWord.Length) != 0)
                throw Error("expected '" + aWord + "'");
            m_Pos += aWord.Length;
        }

        private void SkipWhitespace()
        {
            while (m_Pos < m_Text.Length && (m_Text[m_Pos] == ' ' || m_Text[m_Pos] == '\t' || m_Text[m_Pos] == '\n' || m_Text[m_Pos] == '\r'))
                m_Pos++;
        }

        private bool TryRead(char c)
        {
            if (m_Pos < m_Text.Length && m_Text[m_Pos] == c)
            {
                m_Pos++;
                return true;
            }
            return false;
        }

        private void Expect(char c)
        {
            if (!TryRead(c))
                throw Error("expected '" + c + "'");
        }

        private FormatException Error(string aMessage)
        {
            return new FormatException("JSON: " + aMessage + " at position " + m_Pos);
        }
    }
}
