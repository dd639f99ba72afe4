/*
 * Has two values, FromSource (zero by default) and FromQB, for lead duplicates.
 */
namespace SetUp.Windows.ImportLeads
{
    public enum DuplicateType
    {
        FromSource,
        FromQB
    }
}
