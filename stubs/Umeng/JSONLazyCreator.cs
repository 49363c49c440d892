// Stand-in for the JSON lazy creator bundled with the Umeng Unity SDK: what JSONObject returns for a
// missing key. It compares equal to null and reads as ""; setting a key on it creates the missing
// object and adds it to its parent under the key.
namespace Umeng
{
    public class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode m_Parent;
        private readonly string m_Key;
        private JSONObject m_Created;

        public JSONLazyCreator(JSONNode aParent, string aKey)
        {
            m_Parent = aParent;
            m_Key = aKey;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.None; } }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Create()[aKey] = value; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            Create().Add(aKey, aItem);
        }

        private JSONObject Create()
        {
            if (m_Created == null)
            {
                m_Created = new JSONObject();
                m_Parent.Add(m_Key, m_Created);
            }
            return m_Created;
        }

        public override string ToString()
        {
            return "";
        }
    }
}
