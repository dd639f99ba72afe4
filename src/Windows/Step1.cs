/*
 * Declares three handler delegates, for quick setup, back and next, each taking a sender and
 * RoutedEventArgs.
 */
namespace SetUp.Windows
{
    public delegate void btn_QuickSetup_ScreenChanged(object sender, System.Windows.RoutedEventArgs e);
    public delegate void btn_Back_ScreenChanged(object sender, System.Windows.RoutedEventArgs e);
    public delegate void btn_Next_ScreenChanged(object sender, System.Windows.RoutedEventArgs e);
}
