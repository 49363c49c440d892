// Stand-in for the JSON value nodes bundled with the Umeng Unity SDK (string, number, bool, null),
// the leaves that JSONNode.Parse builds. Written from the JSON grammar.
using System.Globalization;
using System.IO;

namespace Umeng
{
    public class JSONString : JSONNode
    {
        private readonly string m_Data;

        public JSONString(string aData)
        {
            m_Data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.String; } }

        public override string Value { get { return m_Data; } }

        public override string ToString()
        {
            return "\"" + Escape(m_Data) + "\"";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            base.Serialize(aWriter);
            aWriter.Write(m_Data);
        }
    }

    public class JSONNumber : JSONNode
    {
        private readonly double m_Data;

        public JSONNumber(double aData)
        {
            m_Data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Number; } }

        public override string Value { get { return m_Data.ToString("R", CultureInfo.InvariantCulture); } }

        public override double AsDouble { get { return m_Data; } }

        public override string ToString()
        {
            return Value;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            base.Serialize(aWriter);
            aWriter.Write(m_Data);
        }
    }

    public class JSONBool : JSONNode
    {
        private readonly bool m_Data;

        public JSONBool(bool aData)
        {
            m_Data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }

        public override string Value { get { return m_Data ? "true" : "false"; } }

        public override bool AsBool { get { return m_Data; } }

        public override string ToString()
        {
            return Value;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            base.Serialize(aWriter);
            aWriter.Write(m_Data);
        }
    }

    /// <summary>The JSON null literal; compares equal to null.</summary>
    public class JSONNull : JSONNode
    {
        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }

        public override string ToString()
        {
            return "null";
        }
    }
}
