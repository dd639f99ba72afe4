/*
 * Has two values, FromSource (zero by default) and FromQB, for contact duplicates.
 */
namespace SetUp.Windows.ImportContacts
{
    public enum DuplicateType
    {
        FromSource,
        FromQB
    }
}
