// Stand-in for the JSON array node bundled with the Umeng Unity SDK, which JSONNode.Parse builds
// for "[...]". Written from the JSON grammar, in the manner of Umeng.JSONObject.
using System.Collections.Generic;
using System.IO;

namespace Umeng
{
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }

        /// <summary>The item at aIndex, or null when the index is out of range.</summary>
        public override JSONNode this[int aIndex]
        {
            get { return aIndex < 0 || aIndex >= m_List.Count ? null : m_List[aIndex]; }
        }

        public override int Count { get { return m_List.Count; } }

        public void Add(JSONNode aItem)
        {
            m_List.Add(aItem ?? new JSONNull());
        }

        public override IEnumerable<JSONNode> Children { get { return m_List; } }

        public override string ToString()
        {
            return "[" + string.Join(", ", m_List) + "]";
        }

        internal override string ToString(string aIndent, string aPrefix)
        {
            string tmp = "[ ";
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0)
                    tmp += ", ";
                tmp += "\n" + aPrefix + aIndent + m_List[i].ToString(aIndent, aPrefix + aIndent);
            }
            return tmp + "\n" + aPrefix + "]";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            base.Serialize(aWriter);
            aWriter.Write(m_List.Count);
            foreach (JSONNode item in m_List)
                item.Serialize(aWriter);
        }
    }
}
