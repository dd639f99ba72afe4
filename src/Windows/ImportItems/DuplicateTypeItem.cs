/*
 * Has two values, FromSource (zero by default) and FromQB, for item duplicates.
 */
namespace SetUp.Windows.ImportItems
{
    public enum DuplicateTypeItem
    {
        FromSource,
        FromQB
    }
}
