/*
 * Pairs a data string with an unsigned size in one value type.
 */
namespace SetUp.Utils
{
    public struct stXML
    {
        public string m_strData;
        public uint m_nSize;
    };
}
