/*
 * Declares two handler delegates, for create company and back, with routed-event signatures.
 */
namespace SetUp.Windows
{
    public delegate void btnCreateCompany_BusinessInfoScreenNavigate(object sender, System.Windows.RoutedEventArgs e);
    public delegate void btnBack_BusinessInfoScreenNavigate(object sender, System.Windows.RoutedEventArgs e);
}
